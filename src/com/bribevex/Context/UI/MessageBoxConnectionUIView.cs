/*
 * Fills a connection message box: it blurs the backdrop behind the Quit image, labels the confirm
 * button and binds its click to the open command's action, then picks one of two content panels
 * from which screens are active. The parameter comes from the show parameters of an
 * OpenMessageBoxCommand.
 */
using IFix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
namespace com.bribevex.Context.UI
{
    public class MessageBoxConnectionUIView  : UIBaseUIView
    {
        [AutoUIInject()]
        public Image Quit;
        
        [AutoUIInject("Panel/Confirm")]
        public EventTriggerListener Confirm;
        
        [AutoUIInject("Panel/Confirm/Text")]
        public Text ConfirmContent;
        
        [AutoUIInject("Panel/Content")]
        public GameObject Content;
        
        [AutoUIInject("Panel/Content1")]
        public GameObject Content1;
        
        
        protected override void InitAfterShow()
        {
            // A registered IFix patch for id 700 replaces the whole method, including the panel
            // switch below.
            if (IFix.WrappersManagerImpl.IsPatched(700))
            {
                IFix.WrappersManagerImpl.GetPatch(700).__Gen_Wrap_1(this);
                return;
            }
            else 
            {
                base.InitAfterShow();
                this.Quit.SetBlurScreenShot(this.RectTransform);
                
                var openParam = this.ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>();
                // Without a parameter the method leaves before the panel switch, so both panels
                // keep their previous active state.
                if (openParam == null)
                    return;
                
                this.ConfirmContent.text = openParam.ConfirmString;
                this.Confirm.OnClickDelegate = (obj, touchData) =>
                {
                    openParam.ConfirmAction();
                };
            }
					
			// Content1 is shown only while Login is open and CreateHuman is not; in every other
			// case Content is shown instead.
			bool isShowWindow = UIModel.Instance.IsUIActive(UIDefine.Name.Login) && !UIModel.Instance.IsUIActive(UIDefine.Name.CreateHuman);
            this.Content.SetActiveSilent(!isShowWindow);
            this.Content1.SetActiveSilent(isShowWindow);
        }
    }
}
