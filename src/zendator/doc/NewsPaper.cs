using zendator.achive;

namespace zendator.doc {
    /// <summary>
    /// A newspaper in the level; the player reading it (walking into it) counts for "Casual reader".
    /// </summary>
    public class NewsPaper: TriggerBase {
        public override void TriggerEnter() {
            gameObject.EnsureComponentB<EvtNews>().Send();
        }
    }
}
