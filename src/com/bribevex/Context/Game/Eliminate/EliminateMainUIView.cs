/*
 * Runs the main screen of a block-placing elimination game: the player presses a part slot, drags
 * the part over the cell grid, and releases to place it. OnPointerDown picks a slot into
 * _selectedPartsIndex, OnDrag turns the part's check point into a grid cell and previews the cells
 * it would fill, and OnPointerUp commits the placement, clears finished lines, updates the score,
 * then regenerates parts or ends the game. The selected index, the current match and the last
 * previewed match are shared by these three handlers and are reset after each release. A beginner
 * guide, tracked by flags on Model.Role, limits which slot and which target cell are accepted
 * until the first single-line and multi-line clears are made.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
	public class EliminateMainUIView : EliminateBaseUIView
	{
		[AutoUIInject("Pause")]
		public EventTriggerListener Pause = null;

		[AutoUIInject("RefreshParts")]
		public EventTriggerListener RefreshParts = null;

		[AutoUIInject("RedPacketButtonElementView")]
		public SharpPuzzle.RedPacketButtonElementView RedPacketButtonView = null;

		[AutoUIInject("EliminatePanel/EliminateCellPanel")]
		public EliminateDropElementView EliminateDropView = null;

		[AutoUIInject("GrowUpPanel")]
		public EliminateGrowUpElementView EliminateGrowUpView = null;

		/// <summary>
		/// Slot rectangles, indexed in parallel with EliminatePartViews; OnPointerDown hit-tests
		/// the pointer in each slot's own local space.
		/// </summary>
		[AutoUIInject("EliminatePanel/EliminateFactoryPanel/Factory?", 0, 3)]
		public RectTransform[] EliminatePartRectTransformss = null;

		[AutoUIInject("EliminatePanel/EliminateFactoryPanel/Factory?/Stand/EliminatePartElementView", 0, 3)]
		public EliminatePartElementView[] EliminatePartViews = null;

		[AutoUIInject("EliminatePanel/EliminateFactoryPanel/Factory?/BG", 0, 3)]
		public EventTriggerListener[] EliminatePartViewClicks = null;

		[AutoUIInject("SelectedEliminatePart/Stand/EliminatePartElementView")]
		public EliminatePartElementView SelectedEliminatePartView = null;

		/// <summary>
		/// Reference point on the dragged part; OnDrag takes its world position to screen space and
		/// then into grid space to choose the target cell.
		/// </summary>
		[AutoUIInject("SelectedEliminatePart/Stand/EliminatePartElementView/CheckPoint")]
		public Transform CheckPoint = null;

		[AutoUIInject("SelectedEliminatePart/Stand")]
		public RectTransform SelectedEliminatePartStand = null;

		[AutoUIInject("SelectedEliminatePart")]
		public RectTransform SelectedEliminatePart = null;

		[AutoUIInject("Integral")]
		public Text Integral = null;

		[AutoUIInject("HighestIntegral")]
		public Text HighestIntegral = null;

		[AutoUIInject("Gold/Value")]
		public Text Gold = null;

		[AutoUIInject("Gold/Icon")]
		public Transform GoldIcon = null;

		[AutoUIInject("RefreshParts/Value")]
		public Text RemainRefreshPartsTimes = null;

		[AutoUIInject(true)]
		public EliminateTouch EliminateTouch = null;

		[AutoUIInject("BeginnerGuid/?", 0, 3)]
		public GameObject[] BeginnerGuids = null;

		[AutoUIInject("BeginnerGuid/2/Hint?", 1, 2)]
		public GameObject[] BeginnerGuid3Hints = null;

		[AutoUIInject("BeginnerGuid/2/Click")]
		public EventTriggerListener BeginnerGuid3Click = null;

		/// <summary>
		/// -1 means nothing is selected; the property below maps any out-of-range index to null, so
		/// the handlers test that property rather than the raw index.
		/// </summary>
		private int _selectedPartsIndex = -1;

		/// <summary>
		/// Cells the part would fill at the current drag target; a non-null value at pointer up is
		/// what makes the drop valid.
		/// </summary>
		private List<EliminateCellData> _matchEliminateCellDatas = null;

		/// <summary>
		/// Cells currently drawn in Ready state, kept so they can be reset to Null when the target
		/// moves or the part leaves the grid.
		/// </summary>
		private List<EliminateCellData> _lastMatchEliminateCellDatas = null;

		/// <summary>
		/// Grid cell hit by the last drag event; a drag over the same cell returns early without
		/// recomputing the match.
		/// </summary>
		private EliminateCellData _lastEliminateCellData = null;

		private EliminatePartData _selectedeliminatePartData => (_selectedPartsIndex >= 0 && _selectedPartsIndex < Model.CurrentEliminateData.EliminatePartDatas.Length) ? Model.CurrentEliminateData.EliminatePartDatas[_selectedPartsIndex] : null;

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			EliminateTouch.EliminateMainUIView = this;
			RedPacketButtonView.Init();
			RedPacketButtonView.Refresh(new SharpPuzzle.RedPacketButtonParameter
			{
				IsCanPlayRedPacketAnimation = false,
				IsRefreshButton = true
			});
			// IsCompleteTarget is set by GameOver's settlement action, so a finished game starts
			// over while an unfinished one resumes.
			if (Model.CurrentEliminateData.IsCompleteTarget)
			{
				Restart();
			}
			else
			{
				Refresh();
			}
			// Shows the guide step that matches the saved guide flags, with the first hint of the
			// third step.
			TouchBeginnerGuid(0);
			// The banner ad is shown only when canMaskWord is false; a ready ad is reshown,
			// otherwise one is loaded.
			if (!ChannelSDK.IdiomSDKManager.canMaskWord)
			{
				LogManager.LogWarning("Banner 可以显示");
				if (ChannelSDK.IdiomSDKManager.readyBannerAd())
				{
					ChannelSDK.IdiomSDKManager.reshowBannerAd();
				}
				else
				{
					ChannelSDK.IdiomSDKManager.loadBannerAd();
				}
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			ChannelSDK.IdiomSDKManager.hideBannerAd();
		}

		public void Restart()
		{
			Model.Reset();
			Refresh();
		}

		public void ThenPlay()
		{
			// Counting the resurgence lets GameOver skip the continue offer once ResurgenceTimes
			// reaches the configured limit; parts are then rerolled with isThenPlay set.
			Model.CurrentEliminateData.ResurgenceTimes++;
			Model.SaveData();
			Model.CurrentEliminateData.ResetPartsDatas(isAuto: true, isThenPlay: true);
			GenerateParts();
		}

		public void Refresh()
		{
			// Cleared here so a save taken after Refresh does not look like a finished game to
			// InitAfterShow.
			Model.CurrentEliminateData.IsCompleteTarget = false;
			EliminateDropView.Refresh();
			EliminateGrowUpView.Init(this);
			// If no generated part reports it can be placed, the game ends at once.
			if (!GenerateParts())
			{
				GameOver();
			}
			SetRemainRefreshPartsTimes();
			GameObjectHelper.SetActiveSilent(SelectedEliminatePart.gameObject, false);
			// With isPlayTween false both arguments are ignored and the current values are written
			// directly.
			SetIntegral(0, 0, isPlayTween: false);
			SetGold(Model.Role.Gold, Model.Role.Gold, isPlayTween: false);
			Model.SaveData();
		}

		public bool GenerateParts()
		{
			// True when at least one part view's Init reports true; it reads EliminatePartDatas
			// and PartsIsUsed by the view's index, so both need at least as many entries as there
			// are views.
			bool result = false;
			for (int i = 0; i < EliminatePartViews.Length; i++)
			{
				if (EliminatePartViews[i].Init(Model.CurrentEliminateData.EliminatePartDatas[i], Model.CurrentEliminateData.PartsIsUsed[i]))
				{
					result = true;
				}
			}
			return result;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (_selectedeliminatePartData == null)
			{
				// Only slots in Sure state can be picked up.
				for (int i = 0; i < EliminatePartViews.Length; i++)
				{
					if (EliminatePartViews[i].EliminateCellState == EliminateCellElementView.EliminateCellState.Sure)
					{
						Vector2 point = GetPoint(eventData.position, EliminatePartRectTransformss[i]);
						float x = EliminatePartRectTransformss[i].sizeDelta.x;
						// Square hit test around the slot's pivot using the width for both axes;
						// with width 200, local points strictly between -100 and 100 on x and y
						// hit.
						if (point.x > (0f - x) * 0.5f && point.x < x * 0.5f && point.y > (0f - x) * 0.5f && point.y < x * 0.5f)
						{
							_selectedPartsIndex = i;
							// During the guide only slot 0 is accepted before the first
							// single-line clear, and only slot 1 before the first multi-line
							// clear; any other hit leaves the selection at -1.
							if (!Model.Role.BeginnerGuidFirstEliminateOneLine)
							{
								if (_selectedPartsIndex != 0)
								{
									_selectedPartsIndex = -1;
								}
							}
							else if (!Model.Role.BeginnerGuidFirstEliminateMuiltLine && _selectedPartsIndex != 1)
							{
								_selectedPartsIndex = -1;
							}
							break;
						}
					}
				}
			}
			// Checked again because the loop may have found no slot or reset the index for the
			// guide.
			if (_selectedeliminatePartData != null)
			{
				ManagerMediator.AudioManager.PlayAudio(AudioId.DownPart);
				// The slot's part is hidden while its copy follows the pointer.
				EliminatePartViews[_selectedPartsIndex].SetState(EliminateCellElementView.EliminateCellState.Null);
				SetSelected(eventData.position);
			}
		}

		public void OnPointerUp()
		{
			if (_selectedeliminatePartData != null)
			{
				GameObjectHelper.SetActiveSilent(SelectedEliminatePart.gameObject, false);
				// No valid match: the part goes back to its slot in Sure state and the selection
				// is dropped.
				if (_matchEliminateCellDatas == null)
				{
					EliminatePartViews[_selectedPartsIndex].SetState(EliminateCellElementView.EliminateCellState.Sure);
					_selectedPartsIndex = -1;
					return;
				}
				ManagerMediator.AudioManager.PlayAudio(AudioId.TakeUpPart);
				EliminatePartViews[_selectedPartsIndex].SetState(EliminateCellElementView.EliminateCellState.Null);
				// Marking the slot used makes GenerateParts and IsExistUnusedEliminatePart treat
				// it as consumed.
				Model.CurrentEliminateData.PartsIsUsed[_selectedPartsIndex] = true;
				EliminateDropView.SetEliminateCellElementViews(_matchEliminateCellDatas, _selectedeliminatePartData, EliminateCellElementView.EliminateCellState.Sure);
				// The preview trackers are cleared because the matched cells were just set to Sure
				// and must not be reset to Null by a later drag.
				_lastMatchEliminateCellDatas = null;
				_lastEliminateCellData = null;
				_selectedPartsIndex = -1;
				// Null means no line was completed; otherwise entry 0 holds cells cleared at once,
				// entries 1 and 2 are read as horizontal lines and 3 and 4 as vertical lines.
				List<List<EliminateCellData>>[] sureEliminateCellDatas = Model.GetSureEliminateCellDatas(_matchEliminateCellDatas);
				_matchEliminateCellDatas = null;
				bool isEliminated = sureEliminateCellDatas != null;
				// Old score, best score and gold are captured before AddIntegral so the tweens
				// below run from the old values to the new ones.
				int integral = Model.CurrentEliminateData.Integral;
				int highestIntegral = Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral);
				int gold = Model.Role.Gold;
				if (isEliminated)
				{
					// Example: entries 1 and 2 with 2 lines each and entries 3 and 4 with 1 and 0
					// give 2 + 1 = 3 lines, which plays the Great effect.
					int eliminateHorizontalCount = Math.Max(sureEliminateCellDatas[1].Count, sureEliminateCellDatas[2].Count);
					int eliminateVerticalCount = Math.Max(sureEliminateCellDatas[3].Count, sureEliminateCellDatas[4].Count);
					int eliminateTotalLineCount = eliminateHorizontalCount + eliminateVerticalCount;
					EliminateCells(sureEliminateCellDatas, eliminateTotalLineCount);
					Model.AddIntegral(eliminateHorizontalCount, eliminateVerticalCount);
					EliminateGrowUpView.Refresh(gold);
					PlayEliminateEffeft(eliminateTotalLineCount);
					// A clear advances the guide one stage at a time and redraws the guide step.
					if (!Model.Role.BeginnerGuidFirstEliminateOneLine)
					{
						Model.Role.BeginnerGuidFirstEliminateOneLine = true;
						TouchBeginnerGuid();
					}
					else if (!Model.Role.BeginnerGuidFirstEliminateMuiltLine)
					{
						Model.Role.BeginnerGuidFirstEliminateMuiltLine = true;
						TouchBeginnerGuid();
					}
				}
				SetIntegral(integral, highestIntegral, isPlayTween: true);
				bool isGameOver = false;
				// If every slot is used, parts are rerolled automatically and the game ends when
				// none fits; otherwise the remaining slots are re-evaluated and the game ends when
				// none of them fits.
				if (!IsExistUnusedEliminatePart())
				{
					Model.CurrentEliminateData.ResetPartsDatas(isAuto: true, isThenPlay: false);
					if (!GenerateParts())
					{
						isGameOver = true;
					}
				}
				else if (!RefreshUnusedEliminatePartState())
				{
					isGameOver = true;
				}
				if (isGameOver)
				{
					// Input is blocked during the delay; after a clear it waits one second so the
					// clear animation plays before the settlement UI opens.
					Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
					ManagerMediator.TaskQueueManager.DelayAction(delegate
					{
						if (isGameOver)
						{
							GameOver();
						}
						Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
					}, isEliminated ? 1f : 0f);
				}
				Model.SaveData();
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// Without a selection the match is cleared so a later pointer up cannot commit stale
			// cells.
			if (_selectedeliminatePartData == null)
			{
				_matchEliminateCellDatas = null;
				return;
			}
			SetSelected(eventData.position);
			Vector3 checkScreenPoint = Singleton<UIModel>.Instance.UI2DCamera.WorldToScreenPoint(CheckPoint.position);
			Vector2 point = GetPoint(checkScreenPoint, EliminateDropView.RectTransform);
			float x = EliminateDropView.RectTransform.sizeDelta.x;
			// The grid is treated as a square whose local origin is its top-left corner, so valid
			// points have x from 0 to width and y from -width to 0.
			if (point.x < 0f || point.x > x || point.y < (0f - x) || point.y > 0f)
			{
				// After the guide, leaving the grid erases the preview and the match; during the
				// guide only the trackers are forgotten, so the guide's highlighted cells stay
				// drawn.
				if (Model.Role.BeginnerGuidFirstEliminateMuiltLine && Model.Role.BeginnerGuidFirstEliminateMuiltLine)
				{
					if (_lastMatchEliminateCellDatas != null)
					{
						EliminateDropView.SetEliminateCellElementViews(_lastMatchEliminateCellDatas, null, EliminateCellElementView.EliminateCellState.Null);
						_lastMatchEliminateCellDatas = null;
						_lastEliminateCellData = null;
					}
					_matchEliminateCellDatas = null;
				}
				else
				{
					_lastMatchEliminateCellDatas = null;
					_lastEliminateCellData = null;
				}
				return;
			}
			// Example: side 100 and interval 10 give a step of 110, so a local point (350, -230)
			// maps to cell X 3 and Y 2.
			int cellStep = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
			int cellX = Mathf.Abs((int)(point.x / (float)cellStep));
			int y = Mathf.Abs((int)(point.y / (float)cellStep));
			if (_lastEliminateCellData != null && _lastEliminateCellData.X == cellX && _lastEliminateCellData.Y == y)
			{
				return;
			}
			// The guide accepts only cell (8, 6) before the first single-line clear and (7, 5)
			// before the first multi-line clear, the same cells TouchBeginnerGuid highlights.
			if (!Model.Role.BeginnerGuidFirstEliminateOneLine)
			{
				if (cellX != 8 || y != 6)
				{
					return;
				}
			}
			else if (!Model.Role.BeginnerGuidFirstEliminateMuiltLine && (cellX != 7 || y != 5))
			{
				return;
			}
			_lastEliminateCellData = Model.GetEliminateCellData(cellX, y);
			if (_lastEliminateCellData == null)
			{
				LogManager.LogWarning("eliminateCellData == null");
				return;
			}
			// Null when the selected part does not fit at this cell.
			_matchEliminateCellDatas = Model.GetMatchEliminateCellDatas(_lastEliminateCellData, _selectedeliminatePartData);
			// The old preview is erased before the new one is drawn, so only one target is
			// highlighted at a time.
			if (_lastMatchEliminateCellDatas != null)
			{
				EliminateDropView.SetEliminateCellElementViews(_lastMatchEliminateCellDatas, null, EliminateCellElementView.EliminateCellState.Null);
				_lastMatchEliminateCellDatas = null;
			}
			if (_matchEliminateCellDatas != null)
			{
				_lastMatchEliminateCellDatas = _matchEliminateCellDatas;
				EliminateDropView.SetEliminateCellElementViews(_matchEliminateCellDatas, _selectedeliminatePartData, EliminateCellElementView.EliminateCellState.Ready);
			}
		}

		/// <summary>
		/// Converts a screen point into the local space of rectTransform using the UI camera; the
		/// result is relative to the rectangle's pivot.
		/// </summary>
		public Vector2 GetPoint(Vector2 position, RectTransform rectTransform)
		{
			Vector2 localPoint;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, position, Singleton<UIModel>.Instance.UI2DCamera, out localPoint);
			return localPoint;
		}

		/// <summary>
		/// Moves the dragged copy to the pointer and raises its stand above the finger by the
		/// part's height; with a step of 110 and a height of 2, the stand sits at 110 + 110 + 50 =
		/// 270.
		/// </summary>
		public void SetSelected(Vector2 scenePosition)
		{
			if (_selectedeliminatePartData != null)
			{
				GameObjectHelper.SetActiveSilent(SelectedEliminatePart.gameObject, true);
				SelectedEliminatePartView.Init(Model.CurrentEliminateData.EliminatePartDatas[_selectedPartsIndex], false, false);
				Vector2 localPoint = GetPoint(scenePosition, RectTransform);
				SelectedEliminatePart.anchoredPosition = localPoint;
				float partHeight = _selectedeliminatePartData.YMaxCoordinate - _selectedeliminatePartData.YMinCoordinate;
				int cellStep = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
				float standY = cellStep + 0.5f * (float)cellStep * partHeight + 50f;
				SelectedEliminatePartStand.anchoredPosition = new Vector2(0f, standY);
			}
		}

		/// <summary>
		/// Any slot whose view is not in Null state still holds a part, whether or not it fits.
		/// </summary>
		public bool IsExistUnusedEliminatePart()
		{
			for (int i = 0; i < EliminatePartViews.Length; i++)
			{
				if (EliminatePartViews[i].EliminateCellState != EliminateCellElementView.EliminateCellState.Null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Remaining parts are shown as Sure when they fit somewhere and as Ready when they do not;
		/// the result is true when at least one fits.
		/// </summary>
		public bool RefreshUnusedEliminatePartState()
		{
			bool result = false;
			for (int i = 0; i < EliminatePartViews.Length; i++)
			{
				if (EliminatePartViews[i].EliminateCellState != EliminateCellElementView.EliminateCellState.Null)
				{
					bool canPutIn = Model.CurrentEliminateData.EliminatePartDatas[i].IsCanPutInBlock();
					EliminatePartViews[i].SetState(canPutIn ? EliminateCellElementView.EliminateCellState.Sure : EliminateCellElementView.EliminateCellState.Ready);
					if (canPutIn)
					{
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The model is updated first; entry 0's groups are cleared at once, then each later entry
		/// is cleared one cell per line per tick, 0.05 seconds apart, for CellMaxCount ticks.
		/// </summary>
		public void EliminateCells(List<List<EliminateCellData>>[] eliminateCells, int eliminateTotalLineCount)
		{
			Model.EliminateCellDatas(eliminateCells);
			ManagerMediator.AudioManager.PlayAudio(AudioId.Eliminate);
			int integralEveryCell = Model.GetIntegralEveryCell(eliminateTotalLineCount);
			for (int i = 0; i < eliminateCells[0].Count; i++)
			{
				EliminateDropView.EliminateCells(eliminateCells[0][i], integralEveryCell);
			}
			string tweenGroupId = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
			int index = 0;
			ManagerMediator.TaskQueueManager.LoopAction(delegate
			{
				for (int j = 1; j < eliminateCells.Length; j++)
				{
					List<EliminateCellData> list = new List<EliminateCellData>();
					for (int k = 0; k < eliminateCells[j].Count; k++)
					{
						// Lines shorter than the current tick simply add nothing for that tick.
						if (index < eliminateCells[j][k].Count)
						{
							list.Add(eliminateCells[j][k][index]);
						}
					}
					EliminateDropView.EliminateCells(list, integralEveryCell);
				}
				index++;
			}, () => 0.05f, true, tweenGroupId, ManagerMediator.ConfigManager.GameConstantsConfig.CellMaxCount);
		}

		/// <summary>
		/// The settlement action marks the game finished, saves, and opens the settlement screen
		/// with score, grow-up level and whether the record was broken.
		/// </summary>
		public void GameOver()
		{
			Action action = delegate
			{
				Model.CurrentEliminateData.IsCompleteTarget = true;
				Model.SaveData();
				ManagerMediator.AudioManager.PlayAudio(AudioId.SettlementSuccess);
				Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
				{
					UIName = UIDefine.Name.EliminateSettlement,
					ShowParams = new object[3]
					{
						Model.CurrentEliminateData.Integral,
						Model.CurrentEliminateData.GrowUpLevel,
						Model.IsBrokenRecord()
					}
				});
			};
			// Once the resurgence limit is reached the continue offer is skipped and settlement
			// opens directly.
			if (Model.CurrentEliminateData.ResurgenceTimes >= ManagerMediator.ConfigManager.GameConstantsConfig.ResurgenceTimes)
			{
				action();
			}
			else
			{
				// The continue screen receives two actions: one that resumes through ThenPlay and
				// one that runs settlement.
				Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
				{
					UIName = UIDefine.Name.EliminateThenPlay,
					ShowParams = new object[2]
					{
						(Action)delegate
						{
							ThenPlay();
						}, action
					}
				});
			}
		}

		/// <summary>
		/// Both texts tween over half a second from the passed old values; the best score shown is
		/// the larger of the current score and the stored record.
		/// </summary>
		public void SetIntegral(int oldIntegral, int oldHighestIntegral, bool isPlayTween)
		{
			if (isPlayTween)
			{
				TweenBase.DoValueActing(delegate(float value)
				{
					LanguageManager.SetText(Integral, ((int)value).ToString());
				}, oldIntegral, Model.CurrentEliminateData.Integral, 0.5f, Ease.OutQuad);
				TweenBase.DoValueActing(delegate(float value)
				{
					LanguageManager.SetText(HighestIntegral, ((int)value).ToString());
				}, oldHighestIntegral, Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral), 0.5f, Ease.OutQuad);
			}
			else
			{
				LanguageManager.SetText(Integral, Model.CurrentEliminateData.Integral.ToString());
				LanguageManager.SetText(HighestIntegral, Mathf.Max(Model.CurrentEliminateData.Integral, Model.Role.HighestIntegral).ToString());
			}
		}

		/// <summary>
		/// The tween runs from oldGold to oldGold + addGold; without a tween both arguments are
		/// ignored and the stored gold is shown.
		/// </summary>
		public void SetGold(int oldGold, int addGold, bool isPlayTween)
		{
			if (isPlayTween)
			{
				TweenBase.DoValueActing(delegate(float value)
				{
					LanguageManager.SetText(Gold, ((int)value).ToString());
				}, oldGold, oldGold + addGold, 0.5f, Ease.OutQuad);
			}
			else
			{
				LanguageManager.SetText(Gold, Model.Role.Gold.ToString());
			}
		}

		public void SetRemainRefreshPartsTimes()
		{
			LanguageManager.SetText(RemainRefreshPartsTimes, Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes.ToString());
		}

		/// <summary>
		/// Refreshing parts works only after the whole guide is done; with no refreshes left a
		/// prompt is shown, otherwise a confirmation dialog.
		/// </summary>
		public void RefreshPartsEvent()
		{
			if (Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
			{
				if (Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes <= 0)
				{
					Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.RefreshTimesNotEnough));
				}
				else if (Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes > 0)
				{
					Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
					{
						UIName = UIDefine.Name.EliminateHint,
						ShowParams = new object[1]
						{
							new OpenMessageBoxCommand.CommandParam
							{
								ContentString1 = ManagerMediator.TextDict.GetString(TextDictType.RemainRefreshTimes, Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes),
								ConfirmAction = delegate
								{
									// The session count always drops by one, while the role's
									// count drops only while it is above zero.
									Model.CurrentEliminateData.CurrentRemainRefreshPartsTimes--;
									if (Model.Role.RefreshPartsTimes > 0)
									{
										Model.Role.RefreshPartsTimes--;
									}
									SetRemainRefreshPartsTimes();
									// isAuto false marks this as a player-requested reroll rather
									// than the automatic one after all slots are used.
									Model.CurrentEliminateData.ResetPartsDatas(isAuto: false, isThenPlay: false);
									GenerateParts();
									Model.SaveData();
								}
							}
						}
					});
				}
			}
		}

		public void PlayEliminateEffeft(int count)
		{
			// A single line or none plays no effect; two to five lines pick increasing praise, and
			// six or more all use Unbelievable.
			if (count <= 1)
			{
				return;
			}
			SpriteId spriteId;
			if (count == 2)
			{
				spriteId = SpriteId.Image_GuanQia_Good;
				ManagerMediator.AudioManager.PlayAudio(AudioId.Good);
			}
			else if (count == 3)
			{
				spriteId = SpriteId.Image_GuanQia_Great;
				ManagerMediator.AudioManager.PlayAudio(AudioId.Great);
			}
			else if (count == 4)
			{
				spriteId = SpriteId.Image_GuanQia_Excellent;
				ManagerMediator.AudioManager.PlayAudio(AudioId.Excellent);
			}
			else if (count == 5)
			{
				spriteId = SpriteId.Image_GuanQia_Amazing;
				ManagerMediator.AudioManager.PlayAudio(AudioId.Amazing);
			}
			else if (count == 6)
			{
				spriteId = SpriteId.Image_GuanQia_Unbelievable;
				ManagerMediator.AudioManager.PlayAudio(AudioId.Unbelievable);
			}
			else
			{
				spriteId = SpriteId.Image_GuanQia_Unbelievable;
				ManagerMediator.AudioManager.PlayAudio(AudioId.Unbelievable);
			}
			// The icon is set only once the effect view exists; a null view is skipped.
			ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.EliminateEffect).Play(delegate(GameObject viewGameObject)
			{
				if (!(null == viewGameObject))
				{
					RSpriteLoader.SetSprite(viewGameObject.transform.Find("Icon").GetComponent<Image>(), spriteId);
				}
			});
		}

		/// <summary>
		/// Every guide step is hidden first, then only the step for the current guide stage is
		/// shown; nothing is shown once the gold hint flag is set.
		/// </summary>
		public void TouchBeginnerGuid(int hint = 0)
		{
			for (int i = 0; i < BeginnerGuids.Length; i++)
			{
				GameObjectHelper.SetActiveSilent(BeginnerGuids[i], activeSelf: false);
			}
			if (Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
			{
				return;
			}
			if (!Model.Role.BeginnerGuidFirstEliminateOneLine)
			{
				// The first step previews part 0 at cell (8, 6), the only cell OnDrag accepts at
				// this stage.
				EliminateDropView.SetEliminateCellElementViews(Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(8, 6), Model.CurrentEliminateData.EliminatePartDatas[0]), Model.CurrentEliminateData.EliminatePartDatas[0], EliminateCellElementView.EliminateCellState.Ready);
				GameObjectHelper.SetActiveSilent(BeginnerGuids[0], activeSelf: true);
				return;
			}
			if (!Model.Role.BeginnerGuidFirstEliminateMuiltLine)
			{
				// Delayed by one second so the second step appears after the first clear's
				// animation.
				ManagerMediator.TaskQueueManager.DelayAction(delegate
				{
					EliminateDropView.SetEliminateCellElementViews(Model.GetMatchEliminateCellDatas(Model.GetEliminateCellData(7, 5), Model.CurrentEliminateData.EliminatePartDatas[1]), Model.CurrentEliminateData.EliminatePartDatas[1], EliminateCellElementView.EliminateCellState.Ready);
					GameObjectHelper.SetActiveSilent(BeginnerGuids[1], activeSelf: true);
				}, 1f);
				return;
			}
			// The third step shows only the hint child at position hint; showing hint 1 completes
			// the guide and saves it.
			if (!Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint)
			{
				GameObjectHelper.SetActiveSilent(BeginnerGuids[2], activeSelf: true);
				for (int i = 0; i < BeginnerGuid3Hints.Length; i++)
				{
					GameObjectHelper.SetActiveSilent(BeginnerGuid3Hints[i], i == hint);
				}
				if (hint == 1)
				{
					Model.Role.BeginnerGuidFirstEliminateMuiltLineGoldHint = true;
					Model.SaveData();
				}
			}
		}
	}
}
