/*
 * Loads the Panel/PanelText asset and adds no handlers beyond the base ones. Its init, cleanup and
 * removal overrides are empty or defer to the base class, and __CloseSelf hides it through
 * UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proHappyBlockCut
{
    public class PanelText : BasePanel
    {
        private GameData data;

        public PanelText()
        {
            ABpath("Panel/PanelText");
        }

        protected override void _OnInit()
        {
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        private void __CloseSelf()
        {
            UIManager.Instance.HidePanel<PanelText>();
        }

        protected override void _RemoveAtAll()
        {
        }

        protected override void _OnDestroy()
        {
            base._OnDestroy();
        }
    }
}
