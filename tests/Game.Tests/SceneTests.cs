/*
 * Drives the running game through the test host: scene changes, pooled effects, actor movement and
 * turning, camera shake, opening and closing screens, and UI 3D actors. Simulated time is advanced
 * with TestHost.Frames, and results are read back through the Singleton models and the
 * ManagerMediator managers. Each test calls GameSession.Start, directly or through EnsureHall, and
 * may find a session an earlier test already moved to the hall, which the CurrentSceneId checks
 * allow for. Scene changes are dispatched as ChangeSceneSignal commands and polled frame by frame
 * until their EndAction runs. ChangeToHall, EnsureHall, IsLoadingShown and FindShownEffect hold
 * that polling and lookup logic.
 */
using System;
using System.Collections.Generic;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Curvy;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneTests
    {
        /// <summary>
        /// The resource path that FindShownEffect matches for EffectId.Death_Public's pooled
        /// object; the path-based play test passes it directly.
        /// </summary>
        private const string DeathEffectPath = "Prefabs/Effects/Death_Public.prefab";

        [Fact]
        public void SceneChangeThroughTheSignalsShowsLoadingLoadsTheHallAndHidesIt()
        {
            GameSession.Start();
            // A CurrentSceneId outside SceneId's defined values is treated as the first entry, and
            // only then is the change expected to run without the SceneLoading screen.
            if (!TypeUtils.IsEnumDefined(Singleton<SceneModel>.Instance.CurrentSceneId))
            {
                // the first entry is covered by the shell's loading bar: no SceneLoading screen
                Assert.False(ChangeToHall(out bool firstEnded));
                Assert.True(firstEnded);
            }
            // ChangeToHall returns whether the loading screen was active in any polled frame, so
            // true here demands that a hall-to-hall change showed it, and ended demands that
            // EndAction ran within the 300-frame limit.
            Assert.True(ChangeToHall(out bool ended));
            Assert.True(ended);
            Assert.False(IsLoadingShown());
            Assert.False(Singleton<SceneModel>.Instance.IsChangeScene);
            Assert.Equal(SceneId.Hall, Singleton<SceneModel>.Instance.CurrentSceneId);
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
            // DynamicSceneManager spawned the hall camera of the scene config in place of the first scene's camera
            Camera camera = ManagerMediator.SceneCamera;
            Assert.Equal("HallCamera", camera.name);
            Assert.True(camera.gameObject.activeInHierarchy);
            // The expected local position and field of view are those of the hall's camera; the
            // Assert.Same below requires the scene canvas to render with that same camera object.
            Assert.Equal(new Vector3(0f, 8f, -12f), camera.transform.localPosition);
            Assert.Equal(ManagerMediator.ConfigManager.ClientGameConfig.HallCameraAmendFieldOfView, camera.fieldOfView);
            Assert.Same(camera, Singleton<UIModel>.Instance.SceneCanvas.worldCamera);
        }

        [Fact]
        public void SecondSceneChangeWaitsForTheFirstToFinish()
        {
            EnsureHall();
            var order = new List<string>();
            var signal = Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal;
            // Both commands are dispatched with no frame in between; the order list, filled by
            // their EndActions, shows the second change ran to its end only after the first, and
            // that neither was dropped.
            signal.Dispatch(new ChangeSceneCommand.CommandParam { SceneId = SceneId.Hall, UIName = UIDefine.Name.SharpPuzzleHall, EndAction = () => order.Add("first") });
            signal.Dispatch(new ChangeSceneCommand.CommandParam { SceneId = SceneId.Hall, UIName = UIDefine.Name.SharpPuzzleHall, EndAction = () => order.Add("second") });
            // At most 300 frames of 1/30 s, a 10 s cap, leaving early once both EndActions have
            // run.
            for (int i = 0; i < 300 && order.Count < 2; i++)
            {
                TestHost.Frames(1f / 30f);
            }
            // The extra 1.5 s lets the loading screen close before it is checked as hidden.
            TestHost.Frames(1.5f);
            Assert.Equal(new[] { "first", "second" }, order);
            Assert.False(IsLoadingShown());
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
        }

        [Fact]
        public void EffectOfTheTableSpawnsItsPooledObjectHidesItAfterItsDurationAndReusesIt()
        {
            GameSession.Start();
            Transform root = ManagerMediator.EffectManager.RootTransform;
            // PlayEffect by id takes the effect's timing from its table entry; the checks below
            // require the object to be shown at 2.8 s (0.2 + 2.6) and hidden by 3.2 s (+0.4).
            EffectSegment segment = ManagerMediator.EffectSegmentManager.PlayEffect(EffectId.Death_Public, root);
            TestHost.Frames(0.2f);
            GameObject effect = FindShownEffect(root, DeathEffectPath);
            Assert.NotNull(effect);
            Assert.True(segment.IsPlaying);
            TestHost.Frames(2.6f);
            Assert.True(effect.activeSelf);
            TestHost.Frames(0.4f);
            Assert.False(segment.IsPlaying);
            Assert.False(effect.activeSelf);
            // The hidden object is moved out from under root, so the next play has to bring it
            // back.
            Assert.NotSame(root, effect.transform.parent);
            ManagerMediator.EffectSegmentManager.PlayEffect(EffectId.Death_Public, root);
            TestHost.Frames(0.2f);
            // Assert.Same requires the second play to reuse the same GameObject instance rather
            // than instantiate a new one.
            Assert.Same(effect, FindShownEffect(root, DeathEffectPath));
            TestHost.Frames(3f);
            Assert.False(effect.activeSelf);
        }

        [Fact]
        public void EffectByPathWithoutADurationStaysUntilTheEffectsAreCleared()
        {
            GameSession.Start();
            Transform root = ManagerMediator.EffectManager.RootTransform;
            // The path overload is given no duration, so 6 s later, well past the 3.2 s the table
            // effect lived, the object must still be shown; Clear hides it with no frame run in
            // between.
            ManagerMediator.EffectSegmentManager.PlayEffect(DeathEffectPath, root, EffectType.BornInWorld, Vector3.zero, Vector3.zero);
            TestHost.Frames(6f);
            GameObject effect = FindShownEffect(root, DeathEffectPath);
            Assert.NotNull(effect);
            ManagerMediator.EffectManager.Clear();
            Assert.False(effect.activeSelf);
        }

        [Fact]
        public void ActorMovesAlongItsSplineToTheTargetThenTurnsAndLooksAt()
        {
            GameSession.Start();
            // CreateActor only builds the controller; the body exists only after the
            // InstantiateAsync coroutine has run over the following 0.2 s of frames.
            var actor = (ActorController)ManagerMediator.ActorObjectManager.CreateActor(1, Vector3.zero, Quaternion.identity, Vector3.one);
            ContextEntranceUtils.StaticStartCoroutine(actor.InstantiateAsync(true, ManagerMediator.PrefabPoolManager));
            TestHost.Frames(0.2f);
            Transform body = actor.IActor.Transform;
            Assert.NotNull(body);
            Assert.True(body.gameObject.activeSelf);
            Assert.Same(ManagerMediator.ActorObjectManager.RootTransform, body.parent);
            Assert.Same(actor, ManagerMediator.ActorObjectManager.GetObjectByGUID(actor.Guid));
            try
            {
                bool arrived = false;
                var target = new Vector3(4f, 0f, 6f);
                // With FixedTime and 1f the test expects the three-point path to be unfinished at
                // 0.5 s, with the body more than one unit from both ends, and finished by 1.2 s
                // (0.5 + 0.7), within 0.01 of the target and with the walker's spline cleared.
                actor.Move(new List<Vector3> { Vector3.zero, new Vector3(2f, 0f, 2f), target }, true, MoveSpeedType.FixedTime, 1f, endAction: () => arrived = true);
                TestHost.Frames(0.5f);
                Assert.False(arrived);
                Vector3 halfway = body.position;
                Assert.True(halfway.magnitude > 1f && (target - halfway).magnitude > 1f, halfway.ToString());
                TestHost.Frames(0.7f);
                Assert.True(arrived);
                Assert.True((body.position - target).magnitude < 0.01f, body.position.ToString());
                Assert.Null(actor.IActor.SplineWalker.Spline);

                // RotateTo resets the facing so the 90 degree turn starts from yaw 0; a quarter
                // second into the half-second turn the yaw must be between 20 and 70 (45 if
                // linear), and at 0.75 s it must sit at 90.
                actor.RotateTo(Quaternion.identity);
                actor.Rotate(new Vector3(0f, 90f, 0f), 0.5f);
                TestHost.Frames(0.25f);
                float midway = body.eulerAngles.y;
                Assert.InRange(midway, 20f, 70f);
                TestHost.Frames(0.5f);
                Assert.InRange(body.eulerAngles.y, 89.9f, 90.1f);

                var aim = new GameObject("Aim").transform;
                // The aim point is 5 units toward -z from the actor, so facing it means a yaw of
                // 180, reached within 0.1 s.
                aim.position = target + new Vector3(0f, 0f, -5f);
                actor.LookAt(aim);
                TestHost.Frames(0.1f);
                Assert.InRange(body.eulerAngles.y, 179.9f, 180.1f);
                UnityEngine.Object.Destroy(aim.gameObject);
            }
            finally
            {
                // Destroying in finally removes the actor from the manager even when an assertion
                // above fails; the body stays reachable but must be inactive afterwards.
                ManagerMediator.ActorObjectManager.DestroyObject(actor.Guid);
                TestHost.Frames(0.1f);
            }
            Assert.False(body.gameObject.activeSelf);
            Assert.Null(ManagerMediator.ActorObjectManager.GetObjectByGUID(actor.Guid));
        }

        [Fact]
        public void CameraShakeOfAnEffectMovesTheHallCameraAndRestoresIt()
        {
            // Over 12 frames (0.4 s) the largest displacement from rest must exceed 0.1; after
            // another 0.5 s the camera must be back within 1e-4 and the TransformShakeHelper gone.
            EnsureHall();
            Camera camera = ManagerMediator.SceneCamera;
            Vector3 rest = camera.transform.localPosition;
            ManagerMediator.EffectSegmentManager.PlayEffect(EffectId.TuanWar_Hit, ManagerMediator.EffectManager.RootTransform);
            float moved = 0f;
            for (int i = 0; i < 12; i++)
            {
                TestHost.Frames(1f / 30f);
                moved = Mathf.Max(moved, (camera.transform.localPosition - rest).magnitude);
            }
            Assert.True(moved > 0.1f, moved.ToString());
            var shake = camera.GetComponent<TransformShakeHelper>();
            Assert.True(shake.IsShake);
            TestHost.Frames(0.5f);
            Assert.True((camera.transform.localPosition - rest).magnitude < 1e-4f, camera.transform.localPosition.ToString());
            // The == comparison rather than Assert.Null uses UnityEngine.Object equality, which
            // reports a destroyed component as null.
            Assert.True(shake == null);
        }

        [Fact]
        public void EditorBuilderScreenOpensByNameFromItsContextAndCloses()
        {
            GameSession.Start();
            // The screen is opened and closed by name through the UI signals; the hall check
            // afterwards requires the editor screen to have left the hall shown.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.EditorBuilder });
            TestHost.Frames(0.5f);
            Assert.True(GameSession.IsShown(UIDefine.Name.EditorBuilder));
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.EditorBuilder);
            TestHost.Frames(0.5f);
            Assert.False(GameSession.IsShown(UIDefine.Name.EditorBuilder));
            Assert.True(GameSession.IsShown(UIDefine.Name.SharpPuzzleHall));
        }

        [Fact]
        public void UI3DActorStandsUnderItsScreensCameraAndLeavesWithItsFloor()
        {
            EnsureHall();
            Camera camera = Singleton<UIModel>.Instance.GetUI3DActorCamera(UIDefine.Name.SharpPuzzleHall);
            var place = new GameObject("Place").transform;
            place.localPosition = new Vector3(0f, -1f, 5f);
            var actor = ManagerMediator.ActorObjectManager.CreateUI3DActor(1, camera, new TransformHelper.TransformData(place));
            // The place object is destroyed before the actor instantiates, yet its local position
            // (0, -1, 5) is still expected on the actor's parent.
            UnityEngine.Object.Destroy(place.gameObject);
            ContextEntranceUtils.StaticStartCoroutine(actor.InstantiateAsync(true, ManagerMediator.PrefabPoolManager));
            TestHost.Frames(0.2f);
            Transform floor = actor.UIFloor;
            // Expected hierarchy: screen camera, then the UI floor, then a holder, then the
            // actor's transform.
            Assert.Same(camera.transform, floor.parent);
            Assert.Same(floor, actor.Transform.parent.parent);
            Assert.Equal(new Vector3(0f, -1f, 5f), actor.Transform.parent.localPosition);
            Assert.Equal(8, actor.Transform.gameObject.layer);
            Assert.True(actor.Transform.gameObject.activeInHierarchy);
            Assert.NotNull(actor.RenderTexture);
            // Destroying the actor must clear UIFloor and destroy the floor object too; the ==
            // null check below relies on Unity's destroyed-object equality.
            ManagerMediator.ActorObjectManager.DestroyObject(actor.Guid);
            TestHost.Frames(0.1f);
            Assert.Null(actor.UIFloor);
            Assert.True(floor == null);
        }

        /// <summary>
        /// Scans only the direct children of root and returns the first active one whose
        /// PrefabHelper carries the given path, or null.
        /// </summary>
        private static GameObject FindShownEffect(Transform root, string path)
        {
            foreach (Transform child in root)
            {
                var helper = child.GetComponent<PrefabHelper>();
                if (child.gameObject.activeSelf && helper != null && helper.ResourcePath == path)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// The change runs only when the scene is not already the hall; its loading-screen result
        /// is ignored, because whether loading shows depends on whether this is the first entry.
        /// </summary>
        private static void EnsureHall()
        {
            GameSession.Start();
            if (Singleton<SceneModel>.Instance.CurrentSceneId != SceneId.Hall)
            {
                ChangeToHall(out bool ended);
                Assert.True(ended);
            }
        }

        /// <summary>
        /// False while there is no load state or view yet, as well as when the view is inactive.
        /// </summary>
        private static bool IsLoadingShown()
        {
            var state = Singleton<UIModel>.Instance.SceneLoadingUILoadState;
            return state != null && state.UIView != null && state.UIView.IsActive;
        }

        /// <summary>
        /// Polls up to 300 frames of 1/30 s; OR-ing each frame counts a loading screen that was
        /// shown only briefly. After a timeout, ended is false rather than an exception being
        /// thrown, and the 1.5 s settle runs either way.
        /// </summary>
        private static bool ChangeToHall(out bool ended)
        {
            bool done = false, loadingSeen = false;
            Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal.Dispatch(new ChangeSceneCommand.CommandParam
            {
                SceneId = SceneId.Hall,
                UIName = UIDefine.Name.SharpPuzzleHall,
                EndAction = () => done = true,
            });
            for (int i = 0; i < 300 && !done; i++)
            {
                TestHost.Frames(1f / 30f);
                loadingSeen |= IsLoadingShown();
            }
            TestHost.Frames(1.5f);
            ended = done;
            return loadingSeen;
        }
    }
}
