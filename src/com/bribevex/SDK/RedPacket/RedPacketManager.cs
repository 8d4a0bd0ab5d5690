/*
 * Drives a cash red-packet feature as a scene singleton. It sends signed JSON requests through
 * NetworkManager and reads one buffered reply per frame in Update, sorting replies by message
 * type. It keeps a pending-packet flag and a balance stored in PlayerPrefs under the player id.
 * From these it switches the icons, the open/opened popups and the withdrawal form, with DOTween
 * scale animations. Awake must run first: it sets Instance, which the nested request classes read.
 * Init then starts the network and sends the first info or report request, and CheckRedPacket is
 * expected to be called repeatedly to ask the server for new packets.
 */
using System; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI; 
using DG.Tweening; 
using com.bribevex.ChannelSDK; 
using System.Security.Cryptography; 
using com.bribevex.Context.Game.SharpPuzzle; 
using com.bribevex.Context.UI; 
using com.bribevex.Common; 
namespace com.bribevex.SDK.RedPacket{ 
	/// <summary>
	/// 红包逻辑
	/// </summary>
	public class RedPacketManager:MonoBehaviour{ 
		/// <summary>
		/// 单例化
		/// </summary>
		public static RedPacketManager Instance; 
		/// <summary>
		/// 是否初始化完成
		/// </summary>
		public static bool IsInitSuccess; 
		/// <summary>
		/// Starts empty. GetFakerPackName fills it lazily with Application.identifier. The value is
		/// sent as redPackStrategy and saved under "RedPackStrategy" once an info reply arrives.
		/// </summary>
		private string fakerPackName; 
		/// <summary>
		/// 待开取图标
		/// </summary>
		[SerializeField] public GameObject getAD; 
		[SerializeField] private Button getAdButton; 
		/// <summary>
		/// 可提现图标
		/// </summary>
		[SerializeField] private GameObject getCash; 
		[SerializeField] private Button getCashButton; 
		/// <summary>
		/// 遮罩图标
		/// </summary>
		[SerializeField] private GameObject mask; 
		/// <summary>
		/// 红包待开
		/// </summary>
		[SerializeField] private GameObject waitOpen; 
		/// <summary>
		/// Clicking the pending popup goes to WaitOpenHandler. Both close buttons share
		/// CloseRedEnvelope.
		/// </summary>
		[SerializeField] private Button waitOpenClickButton; 
		[SerializeField] private Button waitOpenCloseButton; 
		/// <summary>
		/// SetGetRedPacketTips writes the same text into both tip labels.
		/// </summary>
		[SerializeField] private Text getRedPacketTip1; 
		[SerializeField] private Text getRedPacketTip2; 
		/// <summary>
		/// 已拆红包图标
		/// </summary>
		[SerializeField] private GameObject haveOpen; 
		[SerializeField] private Button haveOpenCloseButton; 
		[SerializeField] private Button getCashRecordButton; 
		[SerializeField] private GameObject CashRecordShenHeZhong; 
		/// <summary>
		/// Opens either the withdrawal form or the "not enough yet" tips, depending on the balance
		/// (see OpenCashTips).
		/// </summary>
		[SerializeField] private Button haveOpenGetCashButton; 
		/// <summary>
		/// 红包飘落
		/// </summary>
		[SerializeField] private GameObject haveOne; 
		/// <summary>
		/// 提现Tips
		/// </summary>
		[SerializeField] private GameObject cashTips; 
		[SerializeField] private Text currRedNum; 
		/// <summary>
		/// Shows the balance; SetPlayerMoney rewrites it on each balance update.
		/// </summary>
		[SerializeField] public Text cashNum; 
		[SerializeField] private Text waitOpenDesc; 
		[SerializeField] private Text allRedNum; 
		/// <summary>
		/// 提现记录按钮
		/// </summary>
		[SerializeField] private GameObject cashRecordBtn; 
		/// <summary>
		/// 红包弹窗
		/// </summary>
		[SerializeField] private GameObject RedEnvelope; 
		/// <summary>
		/// 填写资料框
		/// </summary>
		[SerializeField] private GameObject fillInfo; 
		/// <summary>
		/// The submit button validates the three inputs and sends a withdrawal for the whole
		/// balance.
		/// </summary>
		[SerializeField] private Button subFillInfoButton; 
		[SerializeField] private Button closeFillInfoButton; 
		[SerializeField] private InputField nameInput; 
		[SerializeField] private InputField acountInput; 
		[SerializeField] private InputField phoneInput; 
		/// <summary>
		/// 已提交资料
		/// </summary>
		[SerializeField] private GameObject SubInfo; 
		[SerializeField] private Button closeSubInfoButton; 
		[SerializeField] private Text acountText; 
		[SerializeField] private Text idText; 
		/// <summary>
		/// 现金记录
		/// </summary>
		[SerializeField] private GameObject cashRecord; 
		[SerializeField] private Button closeCashRecordButton; 
		/// <summary>
		/// Must hold at least three Texts: minimum notice, withdrawal amount, and the requirement
		/// line, in that order.
		/// </summary>
		[SerializeField] private Text[] cashMaxNumTexts; 
		[SerializeField] private Text recordID; 
		[SerializeField] private Text recordDate; 
		[SerializeField] private Text recordCashNum; 
		[SerializeField] private Button closeCashTipsButton; 
		/// <summary>
		/// The child named "Icon" under getAD, which is the part the shake animation rotates.
		/// </summary>
		private GameObject getADIcon; 
		private Sequence haveOneAnim; 
		/// <summary>
		/// An endless yoyo shake built in Awake and left paused. RefreshState or the popup flow
		/// plays or pauses it.
		/// </summary>
		private Sequence getADAnim; 
		/// <summary>
		/// The first child of cashTips; it is the part scaled in and out.
		/// </summary>
		private Transform cashTipsObj; 
		private const float animEuler = 30f; 
		/// <summary>
		/// Seconds per rotation step of the shake. Seven steps take 0.35 s, then 1 s of idle time
		/// follows.
		/// </summary>
		private const float animTime = 0.05f; 
		/// <summary>
		/// Time of the last redPackRand request from CheckRedPacket. It starts at
		/// DateTime.MinValue, so the first check always passes the throttle.
		/// </summary>
		private DateTime LastCashADTime; 
		/// <summary>
		/// 玩家id
		/// </summary>
		public string playerId; 
		/// <summary>
		/// 是否初始化
		/// </summary>
		private bool isInit; 
		/// <summary>
		/// 地址
		/// </summary>
		private string url; 
		/// <summary>
		/// 开启日志
		/// </summary>
		private bool isOpenLog; 
		/// <summary>
		/// 最后一次发生领取红包请求的时间
		/// </summary>
		private DateTime lastQequestRedTime; 
		/// <summary>
		/// 最后一次收到领取红包请求的时间
		/// </summary>
		private DateTime lastReceiveRedTime; 
		/// <summary>
		/// 设备信息
		/// </summary>
		private DeviceInfo deviceInfo; 
		/// <summary>
		/// 当前红包触发时间间隔
		/// </summary>
		private float currRedPacketInterval; 
		/// <summary>
		/// 成功领取红包时触发间隔
		/// </summary>
		private float successRedPacketInterval; 
		/// <summary>
		/// 获得失败时的触发间隔
		/// </summary>
		private float failedRedPacketInterval; 
		/// <summary>
		/// 最后提现记录
		/// </summary>
		private CashRecord lastCashRecord; 
		/// <summary>
		/// 玩家余额
		/// </summary>
		private float playerMoney; 
		/// <summary>
		/// 是否有红包
		/// </summary>
		public bool isHaveRedCash; 
		/// <summary>
		/// 是否有提现记录
		/// </summary>
		public bool isHaveDrawRecord; 
		/// <summary>
		/// 可提现最低额度
		/// </summary>
		private int canGetCashLimit = 30; 
		/// <summary>
		/// 消息返回委托
		/// </summary>
		private Dictionary<string,Action<GCBase>> msgHandleDic = new Dictionary<string,Action<GCBase>>(); 
		/// <summary>
		/// 红包触发监听器
		/// </summary>
		private RedPacketListener redPacketListener; 
		/// <summary>
		/// 等待红包触发时间
		/// </summary>
		private DateTime currRedTriggerTimer; 
		/// <summary>
		/// 监听刷新红包界面状态信息
		/// </summary>
		public Action CloseRedEnvelopeAction; 
		/// <summary>
		/// 完成过一次动画
		/// </summary>
		private bool isHaveOneAnimHavePlay; 
		/// <summary>
		/// Seconds between repeated "packet arrived" prompts while a packet is still unopened.
		/// </summary>
		private float waitOpenTriggerInterval = 30f; 
		/// <summary>
		/// 是否已提交
		/// </summary>
		private bool isHaveSub; 
		/// <summary>
		/// 测试待开
		/// </summary>
		public void OnOpenTest() {
			// Takes the same path as clicking the pending popup.
			WaitOpenHandler(); 
		} 
		/// <summary>
		/// 获取伪装字符串
		/// </summary>
		/// <returns></returns>
		public string GetFakerPackName() {
			// An unset or empty name falls back to the app's bundle identifier and is cached from
			// then on.
			if(string.IsNullOrEmpty(fakerPackName)){ 
				fakerPackName = Application.identifier; 
			} 
			return fakerPackName; 
		} 
		/// <summary>
		/// 设置是否开启日志
		/// </summary>
		/// <param name="state"></param>
		public void IsOpenLog(bool state) {
			isOpenLog = state; 
		} 
		/// <summary>
		/// 初始化|可选监听器
		/// </summary>
		/// <param name="listener"></param>
		public void Init(RedPacketListener listener = default(RedPacketListener) ,float _successRedPacketInterval = 50 ,float _failedRedPacketInterval = 30) {
			// Only the first call takes effect. Later calls are ignored, including their listener
			// and interval arguments.
			if(isInit){ 
				return; 
			} 
			LogManager.Log(" _successRedPacketInterval  time->" + _successRedPacketInterval); 
			successRedPacketInterval = _successRedPacketInterval; 
			failedRedPacketInterval = _failedRedPacketInterval; 
			redPacketListener = listener; 
			// Reads the dispatcher singleton's Instance before NetworkManager.Init, logging its
			// name.
			print(UnitySingletonPersistent<UnityMainThreadDispatcher>.Instance.name); 
			NetworkManager.Init(); 
			isInit = true; 
			// A network error shows a prompt and clears isHaveSub, so a withdrawal blocked by an
			// unanswered submit can be sent again.
			NetworkManager.errorHandlerAction += () => { 
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("网络连接失败!"); 
				if(isHaveSub){ 
					isHaveSub = false; 
				} 
			}; 
			// Update passes every redPackDraw reply to ReceiveSubResult through msgHandleDic.
			AddListener("redPackDraw",ReceiveSubResult); 
			// The url has to be set before the first request, because CGBase.SendMessage posts to
			// url + path.
			url = ConfigManager.AppInfoConfig.DownloadServerTrueURL; 
			Debug.Log("=====================================serverUrl:" + url); 
			SendGetRedPackInfoMsg(); 
		} 
		/// <summary>
		/// 检测当前触发红包
		/// </summary>
		public void CheckRedPacket() {
			if(!isInit){ 
				return; 
			} 
			if(isOpenLog){ 
				Debug.Log("CheckRedEnvelope"); 
			} 
			// While a packet is unopened, no new packet is requested. The sound and icon refresh
			// repeat at most once per waitOpenTriggerInterval, which defaults to 30 s.
			if(isHaveRedCash){ 
				Debug.Log("isHaveRedCash"); 
				if((DateTime.Now - currRedTriggerTimer).TotalSeconds > waitOpenTriggerInterval){ 
					ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa); 
					GetADHandler(false); 
					currRedTriggerTimer = DateTime.Now; 
				} 
			} else{ 
				Debug.Log("is not HaveRedCash"); 
				// This throttle uses currRedPacketInterval. The interval becomes
				// successRedPacketInterval (default 50) after a hit and failedRedPacketInterval
				// (default 30) after a miss or an info reply. So a miss at t=0 allows the next
				// request only after t=30 s.
				if((DateTime.Now - LastCashADTime).TotalSeconds < currRedPacketInterval){ 
					return; 
				} 
				// Resetting the prompt timer here makes a packet won by this request wait a full
				// waitOpenTriggerInterval before CheckRedPacket prompts again.
				currRedTriggerTimer = DateTime.Now; 
				LastCashADTime = DateTime.Now; 
				RequestAD(); 
			} 
		} 
		/// <summary>
		/// 打开红包
		/// </summary>
		public void OpenRedPacket() {
			CGRedPackGain msg = new CGRedPackGain(); 
			msg.SendMessage(5000); 
			// Recording the send time lets WaitOpenHandler see that a gain request is still
			// unanswered.
			lastQequestRedTime = DateTime.Now; 
		} 
		/// <summary>
		/// 显示红包界面
		/// </summary>
		public void Show() {
			RedEnvelope.SetActive(true); 
		} 
		/// <summary>
		/// 隐藏红包界面
		/// </summary>
		public void Hide() {
			RedEnvelope.SetActive(false); 
		} 
		/// <summary>
		/// 设置待开红包触发时间
		/// </summary>
		/// <param name="_waitOpenTriggerInterval"></param>
		public void SetWaitOpenTriggerInterval(float _waitOpenTriggerInterval) {
			waitOpenTriggerInterval = _waitOpenTriggerInterval; 
		} 
		/// <summary>
		/// 设置可提现最低限额
		/// </summary>
		/// <param name="num"></param>
		public void SetMaxCashLimit(int num) {
			// The limit is stored before the binding check, so OpenCashTips uses it even if the
			// labels are missing.
			canGetCashLimit = num; 
			if(cashMaxNumTexts.Length < 3){ 
				Debug.LogError("Prefab未绑定"); 
				return; 
			} 
			// For num=30 this gives "满30元可以提现". The third label reads "红包金额达到30.00元方可提现".
			cashMaxNumTexts[0].text = string.Format("满{0}元可以提现",num); 
			cashMaxNumTexts[1].text = string.Format("提现金额：{0}元",num); 
			cashMaxNumTexts[2].text = string.Format("红包金额达到{0}.00元方可提现",num); 
		} 
		/// <summary>
		/// 设置伪装字符串
		/// </summary>
		/// <param name="name"></param>
		public void SetFakerPackName(string name) {
			fakerPackName = name; 
		} 
		/// <summary>
		/// 设置红包领取小提示
		/// </summary>
		/// <param name="desc"></param>
		public void SetGetRedPacketTips(string desc) {
			if(getRedPacketTip1 == null){ 
				Debug.LogError("Prefab未绑定"); 
				return; 
			} 
			getRedPacketTip1.text = desc; 
			getRedPacketTip2.text = desc; 
		} 
		/// <summary>
		/// 获得玩家余额
		/// </summary>
		/// <returns></returns>
		public float GetPlayerMoney() {
			// The key is the stored PlayerId (or the playerId field if none is stored) followed by
			// "PlayerMoney". For example, id "abc" gives key "abcPlayerMoney", and the default is
			// 0.
			return PlayerPrefs.GetFloat(PlayerPrefs.GetString("PlayerId",playerId.ToString()) + "PlayerMoney",0f); 
		} 
		/// <summary>
		/// 设置玩家余额
		/// </summary>
		/// <param name="_num"></param>
		private void SetPlayerMoney(float _num) {
			// The balance is written under the PlayerId saved in PlayerPrefs, with "" as the
			// default. Values of zero or less are clamped to 0 in the label, the field and
			// storage.
			string id = PlayerPrefs.GetString("PlayerId",""); 
			if(_num <= 0f){ 
				cashNum.text = 0 + "元"; 
				playerMoney = 0f; 
				PlayerPrefs.SetFloat(id + "PlayerMoney",0f); 
				return; 
			} 
			cashNum.text = _num + "元"; 
			playerMoney = _num; 
			PlayerPrefs.SetFloat(id + "PlayerMoney",_num); 
		} 
		private void Awake() {
			// A second instance returns here with no buttons wired and does not replace Instance.
			if(Instance != null){ 
				return; 
			} 
			waitOpenClickButton.onClick.AddListener(WaitOpenHandler); 
			waitOpenCloseButton.onClick.AddListener(CloseRedEnvelope); 
			haveOpenCloseButton.onClick.AddListener(CloseRedEnvelope); 
			getCashRecordButton.onClick.AddListener(OpenCashRecord); 
			subFillInfoButton.onClick.AddListener(OnSubInfoHandle); 
			closeFillInfoButton.onClick.AddListener(CloseInfo); 
			closeSubInfoButton.onClick.AddListener(CloseInfo); 
			closeCashRecordButton.onClick.AddListener(CloseCashRecord); 
			closeCashTipsButton.onClick.AddListener(CloseCashTips); 
			haveOpenGetCashButton.onClick.AddListener(OpenCashTips); 
			Instance = this; 
			deviceInfo = DeviceInfo.Instance; 
			fillInfo.SetActive(false); 
			SubInfo.SetActive(false); 
			// Find needs a direct child named "Icon"; if it is missing, .gameObject throws.
			getADIcon = getAD.transform.Find("Icon").gameObject; 
			cashTips.SetActive(false); 
			cashTipsObj = cashTips.transform.GetChild(0); 
			haveOne.SetActive(false); 
			mask.SetActive(false); 
			waitOpen.SetActive(false); 
			haveOpen.SetActive(false); 
			getAD.SetActive(false); 
			getCash.SetActive(false); 
			cashRecord.SetActive(false); 
			getCashRecordButton.gameObject.SetActive(false); 
			getADAnim = DOTween.Sequence(); 
			// The shake alternates -30° and 15° three times and settles at -11°, each step taking
			// animTime. The yoyo loop then plays it backwards and forwards for ever.
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,-30f),animTime,RotateMode.Fast)); 
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,15f),animTime,RotateMode.Fast)); 
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,-30f),animTime,RotateMode.Fast)); 
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,15f),animTime,RotateMode.Fast)); 
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,-30f),animTime,RotateMode.Fast)); 
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,15f),animTime,RotateMode.Fast)); 
			getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0f,0f,-11f),animTime,RotateMode.Fast)); 
			getADAnim.AppendInterval(1f); 
			getADAnim.SetLoops(-1,LoopType.Yoyo); 
			// Stays paused until RefreshState or ShowWaitOpen calls Play.
			getADAnim.Pause(); 
			Hide(); 
		} 
		private void SendGetRedPackInfoMsg() {
			// The strategy key is written only after a successful info reply. So the report branch
			// runs only before the first info reply, and only if a positive balance is already
			// stored locally.
			string strategy = PlayerPrefs.GetString("RedPackStrategy"); 
			Debug.Log("player money:" + GetPlayerMoney()); 
			Debug.Log("RedPackStrategy:" + strategy); 
			if(string.IsNullOrEmpty(strategy) && GetPlayerMoney() > 0f){ 
				// Uploads the locally stored balance. The redPackReport reply then triggers the
				// info request in Update.
				CGRedPackReport report = new CGRedPackReport(); 
				report.SendMessage(5000); 
				return; 
			} 
			CGRedPackInfo info = new CGRedPackInfo(); 
			info.SendMessage(5000); 
		} 
		private void Update() {
			if(!isInit){ 
				return; 
			} 
			// At most one buffered message is handled per frame.
			if(!NetworkManager.HasBufferedMessage()){ 
				return; 
			} 
			Message message = NetworkManager.GetBufferedMessage(); 
			// The payload is decoded with Encoding.Default, while requests are encoded as UTF-8.
			string json = System.Text.Encoding.Default.GetString(message.Payload); 
			if(isOpenLog){ 
				Debug.Log("收到服务器消息->" + message.Type); 
				Debug.Log("收到服务器消息->" + json); 
			} 
			if(message.Type == "redPackInfo"){ 
				GCRedPackInfo info = JsonUtility.FromJson<GCRedPackInfo>(json); 
				IsInitSuccess = true; 
				isHaveRedCash = info.redPackExist; 
				// After the info reply the request throttle starts at the failure interval.
				currRedPacketInterval = failedRedPacketInterval; 
				// The server reports amounts in cents, so a redPackTotal of 1234 becomes 12.34
				// yuan.
				SetPlayerMoney(info.redPackTotal / 100f); 
				playerId = info.id; 
				if(isOpenLog){ 
					Debug.Log("用户ID:" + playerId); 
				} 
				PlayerPrefs.SetString("PlayerId",playerId.ToString()); 
				// Fetching the withdrawal record here keeps the record button in RefreshState up
				// to date.
				RequestCashRecord(); 
				RefreshState(true,true); 
				if(redPacketListener != null){ 
					redPacketListener.onInitSuccess(); 
				} 
				// Saving the strategy marks the first info exchange as done. From then on
				// SendGetRedPackInfoMsg skips the report request.
				PlayerPrefs.SetString("RedPackStrategy",GetFakerPackName()); 
				return; 
			} 
			if(message.Type == "redPackRand"){ 
				GCRedPackRand rand = JsonUtility.FromJson<GCRedPackRand>(json); 
				isHaveRedCash = rand.redPackExist; 
				if(rand.redPackExist){ 
					currRedPacketInterval = successRedPacketInterval; 
					ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa); 
					// With isClick false, ShowWaitOpen only refreshes the icons. The popup opens
					// later from a click or the prompt in CheckRedPacket.
					ShowWaitOpen(false); 
					return; 
				} 
				currRedPacketInterval = failedRedPacketInterval; 
				return; 
			} 
			if(message.Type == "redPackGain"){ 
				GCRedPackGain gain = JsonUtility.FromJson<GCRedPackGain>(json); 
				isHaveRedCash = gain.redPackExist; 
				// The balance is updated before ShowHaveOpen, so the popup's balance line already
				// includes this packet.
				SetPlayerMoney(gain.redPackTotal / 100f); 
				ShowHaveOpen(gain.amount / 100f); 
				// Setting the receive time after the request time makes the next pending-popup
				// click go to the listener instead of resending the gain.
				lastReceiveRedTime = DateTime.Now; 
				return; 
			} 
			if(message.Type == "redPackDraw"){ 
				GCRedPackDraw draw = JsonUtility.FromJson<GCRedPackDraw>(json); 
				// The registered handler (ReceiveSubResult) runs before the balance is replaced
				// from redPackTotal.
				if(msgHandleDic.ContainsKey(message.Type)){ 
					msgHandleDic[message.Type](draw); 
				} 
				SetPlayerMoney(draw.redPackTotal / 100f); 
				return; 
			} 
			if(message.Type == "redPackDrawRecord"){ 
				GCRedPackDrawRecord record = JsonUtility.FromJson<GCRedPackDrawRecord>(json); 
				// isHaveDrawRecord follows every reply, but lastCashRecord changes only when a
				// record exists. It is therefore kept from an earlier reply when the server
				// reports none.
				isHaveDrawRecord = record.recordExist; 
				if(record.recordExist){ 
					if(lastCashRecord == null){ 
						lastCashRecord = new CashRecord(); 
					} 
					// createTime is milliseconds from the Unix epoch, shown in UTC+8 wall time.
					// For example, 0 gives 1970-01-01 08:00:00, formatted by the current culture.
					DateTime date = new DateTime(1970,1,1,8,0,0); 
					date = date.AddMilliseconds(record.createTime); 
					lastCashRecord.cashDate = date.ToString(); 
					lastCashRecord.cashNum = record.amount; 
					lastCashRecord.cashID = record.orderId; 
					lastCashRecord.isShenHe = record.completed; 
					RefreshState(true,true); 
				} 
			} else if(message.Type == "redPackReport"){ 
				// After the balance report is acknowledged, the normal info request follows.
				CGRedPackInfo info = new CGRedPackInfo(); 
				info.SendMessage(5000); 
			} 
		} 
		private void RequestCashRecord() {
			CGRedPackDrawRecord msg = new CGRedPackDrawRecord(); 
			msg.SendMessage(5000); 
		} 
		/// <summary>
		/// Each message type keeps one handler; registering again replaces it.
		/// </summary>
		private void AddListener(string msgPath,Action<GCBase> action) {
			if(!msgHandleDic.ContainsKey(msgPath)){ 
				msgHandleDic.Add(msgPath,action); 
				return; 
			} 
			msgHandleDic[msgPath] = action; 
		} 
		private void RemoveListener(string msgPath) {
			if(msgHandleDic.ContainsKey(msgPath)){ 
				msgHandleDic.Remove(msgPath); 
			} 
		} 
		/// <summary>
		/// Checked by CGBase.SendMessage before every request except "login".
		/// </summary>
		bool isConnectServer() {
			return playerId != null; 
		} 
		/// <summary>
		/// 请求领取红包
		/// </summary>
		private void RequestAD() {
			CGRedPackRand msg = new CGRedPackRand(); 
			msg.SendMessage(5000); 
		} 
		/// <summary>
		/// 刷新图标状态
		/// </summary>
		/// <param name="isRefreshButton">是刷新按钮</param>
		/// <param name="isCanPlayRedPacketAnimation">是刷新其他界面的红包图标</param>
		public void RefreshState(bool isRefreshButton = true,bool isCanPlayRedPacketAnimation = true) {
			if(!isInit){ 
				return; 
			} 
			// Exactly one of the two icons stays visible: the shaking pending icon when a packet
			// is unopened, otherwise the cash icon.
			getAD.SetActive(false); 
			getCash.SetActive(false); 
			if(isHaveRedCash){ 
				getAD.SetActive(true); 
				getADAnim.Play(); 
			} else{ 
				getCash.SetActive(true); 
			} 
			getCashRecordButton.gameObject.SetActive(isHaveDrawRecord); 
			cashRecordBtn.gameObject.SetActive(lastCashRecord != null); 
			// Both game screens receive the same parameter, with IsRefreshButton always true.
			Singleton<SharpPuzzleSignalManager>.Instance.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter(){ IsCanPlayRedPacketAnimation = isCanPlayRedPacketAnimation,IsRefreshButton = true }); 
			Singleton<SharpPuzzleSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter(){ IsCanPlayRedPacketAnimation = isCanPlayRedPacketAnimation,IsRefreshButton = true }); 
			// Each refresh clears the model's big-packet popup flag.
			Singleton<SharpPuzzleModel>.Instance.IsPopupBigRedPacket = false; 
		} 
		/// <summary>
		/// 显示待开界面
		/// </summary>
		/// <param name="isClick">是否是从点击进入</param>
		private void ShowWaitOpen(bool isClick = false) {
			// Only a click opens the popup. The native ad is then cleaned and reloaded, and its
			// shown flag is reset.
			if(isClick){ 
				mask.SetActive(true); 
				ObjShowAnim(waitOpen.transform,true); 
				haveOpen.SetActive(false); 
				getADAnim.Play(); 
				IdiomSDKManager.cleanNative(); 
				IdiomSDKManager.loadNative(); 
				IdiomSDKManager.isShowNative = false; 
			} 
			// Other screens may animate their packet icons only when this was not a click.
			RefreshState(false,!isClick); 
		} 
		/// <summary>
		/// 显示已开界面
		/// </summary>
		/// <param name="moneyNum">红包数值</param>
		private void ShowHaveOpen(float moneyNum) {
			isHaveOneAnimHavePlay = false; 
			getADAnim.Pause(); 
			mask.SetActive(true); 
			// The pending popup shrinks, then is deactivated. A native ad is shown only if one is
			// ready.
			ObjShowAnim(waitOpen.transform,false).OnComplete(() => { 
				waitOpen.SetActive(false); 
				if(IdiomSDKManager.readyNative()){ 
					IdiomSDKManager.isShowNative = true; 
					IdiomSDKManager.showNativeDown(); 
				} 
			}); 
			ObjShowAnim(haveOpen.transform,true); 
			currRedNum.text = moneyNum + "元"; 
			allRedNum.text = "余额：" + playerMoney + "元"; 
			// The balance line sits at y=280 here, below the amount line. GetCashHandler hides the
			// amount and moves the balance to y=200.
			allRedNum.transform.localPosition = new Vector3(0f,280f,0f); 
			currRedNum.gameObject.SetActive(true); 
			RefreshState(true,true); 
		} 
		private void CloseRedEnvelope() {
			AllSDKManager.CloseRedReport(); 
			ManagerMediator.AudioManager.PlayAudio(AudioId.Close); 
			// Closing the opened popup hides it at once, clears the pending flag and runs the
			// one-shot CloseRedEnvelopeAction, which is then set to null.
			if(haveOpen.activeSelf){ 
				haveOpen.SetActive(false); 
				mask.SetActive(false); 
				isHaveRedCash = false; 
				if(CloseRedEnvelopeAction != null){ 
					CloseRedEnvelopeAction(); 
					CloseRedEnvelopeAction = null; 
				} 
				IdiomSDKManager.cleanNative(); 
				IdiomSDKManager.loadNative(); 
				IdiomSDKManager.isShowNative = false; 
			} 
			if(waitOpen.activeSelf){ 
				// The pending popup is animated out, and the one-shot action runs only after the
				// animation ends.
				ObjShowAnim(waitOpen.transform,false).OnComplete(() => { 
					waitOpen.SetActive(false); 
					mask.SetActive(false); 
					if(CloseRedEnvelopeAction != null){ 
						CloseRedEnvelopeAction(); 
						CloseRedEnvelopeAction = null; 
					} 
				}); 
			} 
			// This refresh runs at once, before any close animation has finished.
			RefreshState(true,false); 
		} 
		/// <summary>
		/// 提现处理
		/// </summary>
		public void GetCashHandler() {
			mask.SetActive(true); 
			// The opened-packet panel is reused as the withdrawal view, with the amount line
			// hidden.
			ObjShowAnim(haveOpen.transform,true).OnComplete(() => { 
				if(IdiomSDKManager.readyNative()){ 
					IdiomSDKManager.isShowNative = true; 
					IdiomSDKManager.showNativeDown(); 
				} 
			}); 
			currRedNum.gameObject.SetActive(false); 
			allRedNum.text = "余额：" + playerMoney + "元"; 
			allRedNum.transform.localPosition = new Vector3(0f,200f,0f); 
			// Opening the withdrawal view stops the model's periodic packet check.
			Singleton<SharpPuzzleModel>.Instance.StopCheckRedPackage(); 
		} 
		/// <summary>
		/// 点击待开
		/// </summary>
		public void GetADHandler(bool isClick = false) {
			// The default false only refreshes the icons; true opens the pending popup.
			ShowWaitOpen(isClick); 
		} 
		/// <summary>
		/// 显示开过的动画
		/// </summary>
		private void ShowHaveOneAnim() {
			if(isHaveOneAnimHavePlay){ 
				return; 
			} 
			haveOne.transform.localPosition = new Vector3(0f,452f,0f); 
			haveOne.transform.localScale = Vector3.one; 
			haveOneAnim = DOTween.Sequence(); 
			haveOneAnim.Append(haveOne.transform.DOLocalMoveY(haveOne.transform.localPosition.y - 200f,0.5f,false)); 
			haveOneAnim.AppendInterval(0.5f); 
			haveOneAnim.Append(haveOne.transform.DOScale(Vector3.one * 0.3f,0.5f)); 
			haveOneAnim.Join(haveOne.transform.DOMove(getAD.transform.position,0.5f,false)); 
			haveOneAnim.OnComplete(() => { 
				haveOne.gameObject.SetActive(false); 
				mask.gameObject.SetActive(false); 
				getADAnim.Play(); 
			}); 
			haveOne.SetActive(true); 
			haveOneAnim.Play(); 
			isHaveOneAnimHavePlay = true; 
		} 
		/// <summary>
		/// Obj展示动画
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="state"></param>
		private DG.Tweening.Tween ObjShowAnim(Transform obj,bool state) {
			// Showing activates the object and scales it from 0.5 to 1 in 0.5 s. Hiding scales it
			// from 1 to 0.1 in 0.2 s and leaves it active. Callers deactivate it in OnComplete on
			// the returned tween.
			if(state){ 
				obj.gameObject.SetActive(true); 
				obj.localScale = Vector3.one * 0.5f; 
				return obj.DOScale(Vector3.one,0.5f).SetEase(Ease.OutBack); 
			} 
			obj.localScale = Vector3.one * 1f; 
			return obj.DOScale(Vector3.one * 0.1f,0.2f).SetEase(Ease.InBack); 
		} 
		private void WaitOpenHandler() {
			// Both times start at DateTime.MinValue, so a first click goes to the listener. A gain
			// is resent only if a request is newer than the last reply.
			if((lastQequestRedTime - lastReceiveRedTime).TotalSeconds > 0d){ 
				OpenRedPacket(); 
				return; 
			} 
			if(redPacketListener != null){ 
				redPacketListener.onOpen(); 
			} 
		} 
		/// <summary>
		/// 打开提现提示框
		/// </summary>
		private void OpenCashTips() {
			// With the default limit of 30, a balance of 30 opens the form, and 12.5 shows the
			// tips instead.
			if(playerMoney >= canGetCashLimit){ 
				ShowFillInfo(); 
				return; 
			} 
			cashTips.SetActive(true); 
			ObjShowAnim(cashTipsObj,true); 
		} 
		/// <summary>
		/// 关闭提现提示框
		/// </summary>
		private void CloseCashTips() {
			ObjShowAnim(cashTipsObj,false).OnComplete(() => { 
				cashTips.SetActive(false); 
			}); 
		} 
		/// <summary>
		/// 显示填写提示框
		/// </summary>
		private void ShowFillInfo() {
			// If a native ad is showing, it is cleaned and reloaded before the form appears.
			if(IdiomSDKManager.isShowNative){ 
				IdiomSDKManager.cleanNative(); 
				IdiomSDKManager.loadNative(); 
			} 
			ObjShowAnim(fillInfo.transform,true); 
		} 
		/// <summary>
		/// 显示提交完成框
		/// </summary>
		private void ShowSubInfo() {
			ObjShowAnim(SubInfo.transform,true); 
		} 
		/// <summary>
		/// 接收提交的请求
		/// </summary>
		/// <param name="msg"></param>
		private void ReceiveSubResult(GCBase msg) {
			isHaveSub = false; 
			// Update passes the parsed GCRedPackDraw, so the cast matches.
			GCRedPackDraw result = msg as GCRedPackDraw; 
			if(result.success){ 
				ShowSubInfo(); 
				acountText.text = acountInput.text + "（已绑定）"; 
				// The shown id is the first 8 characters of orderId followed by playerId, so
				// orderId needs at least 8 characters.
				idText.text = result.orderId.Substring(0,8) + playerId; 
			} else{ 
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("提交失败！"); 
			} 
			RefreshState(true,true); 
			// These labels use playerMoney as it was before Update applies the reply's
			// redPackTotal.
			allRedNum.text = "余额：" + playerMoney + "元"; 
			cashNum.text = playerMoney + "元"; 
			if(result.success){ 
				// A successful withdrawal fetches the record again, so the record button and
				// details appear.
				RequestCashRecord(); 
			} 
		} 
		/// <summary>
		/// 关闭信息弹窗
		/// </summary>
		private void CloseInfo() {
			// This method is shared by the form and confirmation close buttons. It closes
			// whichever panels are open, including the record.
			if(fillInfo.activeSelf){ 
				ObjShowAnim(fillInfo.transform,false).OnComplete(() => { 
					fillInfo.SetActive(false); 
				}); 
			} 
			if(SubInfo.activeSelf){ 
				ObjShowAnim(SubInfo.transform,false).OnComplete(() => { 
					SubInfo.SetActive(false); 
				}); 
			} 
			if(cashRecord.activeSelf){ 
				CloseCashRecord(); 
			} 
		} 
		/// <summary>
		/// 提交按钮处理
		/// </summary>
		private void OnSubInfoHandle() {
			// Blocks repeat submits until ReceiveSubResult or a network error clears isHaveSub.
			if(isHaveSub){ 
				return; 
			} 
			if(nameInput.text == ""){ 
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入姓名"); 
				return; 
			} 
			if(acountInput.text == ""){ 
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入支付宝账号"); 
				return; 
			} 
			if(phoneInput.text == ""){ 
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入手机号"); 
				return; 
			} 
			// The phone number is checked only for having exactly 11 characters.
			if(phoneInput.text.Length != 11){ 
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入正确的手机号"); 
				return; 
			} 
			isHaveSub = true; 
			// The whole balance is sent in cents, truncated by the int cast. For example, 30.5
			// becomes 3050.
			CGRedPackDraw msg = new CGRedPackDraw((int)(playerMoney * 100f),acountInput.text,nameInput.text,phoneInput.text); 
			msg.SendMessage(5000); 
		} 
		/// <summary>
		/// 打卡提现记录
		/// </summary>
		private void OpenCashRecord() {
			// Nothing opens until a redPackDrawRecord reply has filled lastCashRecord.
			if(lastCashRecord == null){ 
				return; 
			} 
			ObjShowAnim(cashRecord.transform,true); 
			recordID.text = "订单号:" + lastCashRecord.cashID; 
			recordDate.text = "日期:" + lastCashRecord.cashDate; 
			recordCashNum.text = "金额:" + canGetCashLimit + "元"; 
			// The "under review" mark shows while the record is not completed.
			CashRecordShenHeZhong.gameObject.SetActive(!lastCashRecord.isShenHe); 
		} 
		/// <summary>
		/// 关闭提现记录
		/// </summary>
		private void CloseCashRecord() {
			ObjShowAnim(cashRecord.transform,false).OnComplete(() => { 
				cashRecord.SetActive(false); 
			}); 
		} 
		/// <summary>
		/// 获取时间
		/// </summary>
		/// <returns></returns>
		public static long GetTimeStamp() {
			// Milliseconds since the Unix epoch in UTC. This is the timestamp put into every
			// request and its sign.
			return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970,1,1,0,0,0,0)).TotalMilliseconds); 
		} 
		/// <summary>
		/// 获取md5加密串
		/// </summary>
		/// <param name="_str"></param>
		/// <returns></returns>
		public static string GetMd5Sign(string _str) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder(); 
			// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters.
			byte[] hash = MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(_str)); 
			for(int i = 0;i < hash.Length;i++){ 
				builder.Append(hash[i].ToString("x2")); 
			} 
			return builder.ToString(); 
		} 
		/// <summary>
		/// 发送协议基类
		/// </summary>
		protected abstract class CGBase{ 
			/// <summary>
			/// Each subclass sets path in its constructor. It is both the URL suffix and the
			/// message type for NetworkManager.
			/// </summary>
			protected string path; 
			public void SendMessage(int timeout = 5000) {
				if(!RedPacketManager.Instance.isConnectServer() && path != "login"){ 
					RedPacketManager.Instance.SendGetRedPackInfoMsg(); 
				} 
				if(RedPacketManager.Instance.isOpenLog){ 
					Debug.Log("向服务器发送" + path); 
				} 
				// JsonUtility serializes only public fields, so path and Md5Key stay out of the
				// body. Only the subclass's public fields and sign are sent.
				NetworkManager.SendMessage(RedPacketManager.Instance.url + path,path,System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(this)),timeout); 
			}
			/// <summary>
			/// Appended last to every sign string, after the request fields.
			/// </summary>
			protected string Md5Key = "YOUR_SIGN_KEY"; 
		}
		/// <summary>
		/// 红包上传接口
		/// </summary>
		protected class CGRedPackReport:CGBase{ 
			public string id; 
			public string gamePackage; 
			public bool gainOperate; 
			public int totalMoney; 
			public int gainMoney; 
			public long timestamp; 
			public string sign; 
			/// <summary>
			/// The sign concatenates gamePackage, id, "False" (the bool's ToString), totalMoney, 0
			/// and timestamp, then the key, in that exact order.
			/// </summary>
			public CGRedPackReport() {
				path = "redPackReport"; 
				gamePackage = Application.identifier; 
				// The device UDID joined to the bundle id by "-" identifies the player in every
				// request.
				id = NetworkManager.GetUDID() + "-" + Application.identifier; 
				gainOperate = false; 
				// The locally stored balance is sent in cents, so 12.34 becomes 1234.
				totalMoney = (int)(RedPacketManager.Instance.GetPlayerMoney() * 100f); 
				gainMoney = 0; 
				timestamp = GetTimeStamp(); 
				string res = gamePackage + id + gainOperate.ToString() + totalMoney + gainMoney + timestamp + Md5Key; 
				sign = GetMd5Sign(res); 
			}
		}
		/// <summary>
		/// 红包初始化接口
		/// </summary>
		protected class CGRedPackInfo:CGBase{ 
			public string id; 
			public string gamePackage; 
			public long timestamp; 
			public string sign; 
			public CGRedPackInfo() {
				path = "redPackInfo"; 
				gamePackage = Application.identifier; 
				id = NetworkManager.GetUDID() + "-" + Application.identifier; 
				timestamp = GetTimeStamp(); 
				// Info, gain and record requests all sign gamePackage + id + timestamp + key.
				string res = gamePackage + id + timestamp + Md5Key; 
				sign = GetMd5Sign(res); 
			}
		}
		/// <summary>
		/// 现金红包开奖接口
		/// </summary>
		protected class CGRedPackRand:CGBase{ 
			public string id; 
			public string gamePackage; 
			public long timestamp; 
			public string redPackStrategy; 
			public string sign; 
			public CGRedPackRand() {
				path = "redPackRand"; 
				gamePackage = Application.identifier; 
				id = NetworkManager.GetUDID() + "-" + Application.identifier; 
				// The strategy string goes into both the body and the sign, between id and
				// timestamp.
				redPackStrategy = RedPacketManager.Instance.GetFakerPackName(); 
				timestamp = GetTimeStamp(); 
				string res = gamePackage + id + redPackStrategy + timestamp + Md5Key; 
				sign = GetMd5Sign(res); 
			}
		}
		/// <summary>
		/// 现金红包领取接口
		/// </summary>
		protected class CGRedPackGain:CGBase{ 
			public string id; 
			public string gamePackage; 
			public long timestamp; 
			public string sign; 
			public CGRedPackGain() {
				path = "redPackGain"; 
				gamePackage = Application.identifier; 
				id = NetworkManager.GetUDID() + "-" + Application.identifier; 
				timestamp = GetTimeStamp(); 
				string res = gamePackage + id + timestamp + Md5Key; 
				sign = GetMd5Sign(res); 
			}
		}
		/// <summary>
		/// 现金红包提现接口
		/// </summary>
		protected class CGRedPackDraw:CGBase{ 
			public string id; 
			public string gamePackage; 
			public int amount; 
			public string alipayAccount; 
			public string realName; 
			public string mobilePhone; 
			public long timestamp; 
			public string sign; 
			/// <summary>
			/// The amount is in cents, and the form's account, name and phone are passed through
			/// unchanged.
			/// </summary>
			public CGRedPackDraw(int _amount,string _alipayAccount,string _realName,string _mobilePhone) {
				path = "redPackDraw"; 
				gamePackage = Application.identifier; 
				id = NetworkManager.GetUDID() + "-" + Application.identifier; 
				amount = _amount; 
				alipayAccount = _alipayAccount; 
				realName = _realName; 
				mobilePhone = _mobilePhone; 
				timestamp = GetTimeStamp(); 
				// Here the sign fields follow the alphabetical order of their names, not the
				// declaration order. The server presumably rebuilds the string in this same order.
				string res = alipayAccount + amount + gamePackage + id + mobilePhone + realName + timestamp + Md5Key; 
				sign = GetMd5Sign(res); 
			}
		}
		/// <summary>
		/// 提现记录查询
		/// </summary>
		protected class CGRedPackDrawRecord:CGBase{ 
			public string id; 
			public string gamePackage; 
			public long timestamp; 
			public string sign; 
			public CGRedPackDrawRecord() {
				path = "redPackDrawRecord"; 
				gamePackage = Application.identifier; 
				id = NetworkManager.GetUDID() + "-" + Application.identifier; 
				timestamp = GetTimeStamp(); 
				string res = gamePackage + id + timestamp + Md5Key; 
				sign = GetMd5Sign(res); 
			}
		}
	}
}
