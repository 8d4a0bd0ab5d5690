/*
 * Drives a red packet button element. Init hides its parts, builds a paused, looping wobble for
 * the ad icon and wires both clicks to RedPacketManager. Refresh later reads the manager's state
 * to pick which button shows, copy the cash text, run or pause the wobble and flash the packet
 * animation. Init must run before Refresh, because Refresh uses the sequence that Init creates.
 */
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.RedPacket;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class RedPacketButtonElementView : UIElementView
    {
        public RedPacketButtonElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }
        [AutoUIInject("GetCash")]
        public EventTriggerListener GetCash;
        [AutoUIInject("GetAD/Icon")]
        public EventTriggerListener GetAD;
        [AutoUIInject("GetAD/Icon")]
        public Image GetADIcon;
        [AutoUIInject("GetCash/Text")]
        public Text GetCashText;
        [AutoUIInject("RedPacketAnimation")]
        public GameObject RedPacketAnimation;
        /// <summary>
        /// Init creates this sequence once and never rebuilds it, and Refresh only plays or pauses
        /// it.
        /// </summary>
        Sequence getADAnim;
        const float animEuler = 30;//摆动的角度，往一侧30度，往另一侧一半
        const float animTime = 0.05f;//每段绕Z轴摆动的时间
        public void Refresh(RedPacketButtonParameter parameter)
        {
            // Until the manager reports a successful init, the animation and both buttons keep
            // their current state.
            if (!RedPacketManager.IsInitSuccess)
            {
                return;
            }
            if (parameter.IsCanPlayRedPacketAnimation)
            {
                if (RedPacketManager.Instance.isHaveRedCash)
                {
                    GameObjectHelper.SetActiveSilent(RedPacketAnimation, true);
                    // While red cash is held, the packet animation shows for 1.3 seconds through
                    // the task queue's delay and is then hidden again.
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        GameObjectHelper.SetActiveSilent(RedPacketAnimation, false);
                    }, 1.3f);
                }
            }
            // When IsRefreshButton is false, the call stops here, so only the animation flash can
            // happen.
            if (!parameter.IsRefreshButton)
            {
                return;
            }
            var isHaveRedCash = RedPacketManager.Instance.isHaveRedCash;
            // Exactly one button is visible: GetCash when no red cash is held, and otherwise the
            // GetAD container, which is the icon's parent.
            GameObjectHelper.SetActiveSilent(GetCash.gameObject, !isHaveRedCash);
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, isHaveRedCash);
            GetCashText.text = RedPacketManager.Instance.cashNum.text;
            if (RedPacketManager.Instance.isHaveRedCash)
            {
                getADAnim.Play();
            }
            else
            {
                getADAnim.Pause();
            }
        }
        public void Init()
        {
            // The whole element is hidden when IsNextVersion is true, and its children are still
            // reset below.
            GameObjectHelper.SetActiveSilent(Transform.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            GameObjectHelper.SetActiveSilent(GetCash.gameObject, false);
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, false);
            GameObjectHelper.SetActiveSilent(RedPacketAnimation, false);

            // One forward pass swings three times to -30 and then +15 degrees and settles at -11.
            // Each step takes 0.05 s, for 0.35 s in all, and a 1 s hold follows.
            getADAnim = DOTween.Sequence();
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));

            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -11), animTime));
            getADAnim.AppendInterval(1);

            // Infinite Yoyo loops replay the pass backwards and then forwards, so one full cycle
            // takes 2.7 s. The sequence stays paused until Refresh sees red cash.
            getADAnim.SetLoops(-1, LoopType.Yoyo);
            getADAnim.Pause();

            GetCash.OnClickDelegate = (go, data) =>
            {
                RedPacketManager.Instance.GetCashHandler();
            };

            GetAD.OnClickDelegate = (go, data) =>
            {
                RedPacketManager.Instance.GetADHandler(true);
            };
        }
    }
}
