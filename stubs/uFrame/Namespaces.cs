// Stand-in for uFrame MVVM 1.6: namespaces the generated code imports without using any of their types.
namespace uFrame.Attributes { public static class AttributesNamespace { } }
namespace uFrame.Logging { public static class LoggingNamespace { } }
namespace uFrame.MVVM.EventDispatcher { public static class EventDispatcherNamespace { } }
namespace uFrame.MVVM.Services { public static class ServicesNamespace { } }
namespace uFrame.Serialization { public static class SerializationNamespace { } }
