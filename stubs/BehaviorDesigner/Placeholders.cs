// Stand-in for Behavior Designer's task and tactical namespaces (BehaviorDesigner.Runtime.Tasks,
// BehaviorDesigner.Runtime.Tactical): src only imports them, so each holds one placeholder type.
namespace BehaviorDesigner.Runtime.Tasks {
    public static class TasksPlaceholder { }
}

namespace BehaviorDesigner.Runtime.Tactical {
    public static class TacticalPlaceholder { }
}
