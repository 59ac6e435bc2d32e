/*
 * Page-tab wrapper around a GUIBankingHistoryScreen. The base creates the inner screen through
 * CreateInnerItem, and Enter, CanEnter and Exit are passed on to it unchanged.
 */
namespace AssemblyCSharp {
    public class GUIBankingHisotryMainScreen : GUIInnerItemContainer <GUIBankingHistoryScreen>, IPageTabItem {
        public GUIBankingHisotryMainScreen(PrivotiaApplicationBase app, string name) 
            : base(app, name) {
        }


        protected override GUIBankingHistoryScreen CreateInnerItem(PrivotiaApplicationBase app, string name) {
            return new GUIBankingHistoryScreen(app, name);
        }

        public void Enter() {
            this.InnerItem.Enter();
        }

        public bool CanEnter() {
            return this.InnerItem.CanEnter();
        }

        public void Exit() {
            this.InnerItem.Exit();
        }
    }

}
