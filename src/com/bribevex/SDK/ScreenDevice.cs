/*
 * Computes the display and UI scaling for a design resolution (DatumResolution). Load records that
 * resolution and the physical screen size. It then calls SetResolutionToDatumAspectRation, which
 * may switch to a smaller resolution with the screen's aspect ratio, decides whether the screen is
 * wider or narrower than the design, and derives the show size, UI scale and camera settings from
 * that. The other members read these stored values, so Load must run before they are used. The
 * helpers compare aspect ratios by cross-multiplying integers, so they never compare float ratios.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using com.bribevex.Common;
using com.bribevex.nativecode;

namespace com.bribevex.SDK
{
    public sealed partial class ScreenDevice
    {
        // 刘海屏 相关 start
        public bool IsNotchInScreen;

        // 刘海屏 相关 end
        // 屏幕的本来分辨率
        public Vector2 OriginalResolution { get; private set; }

        // 默认分辨率比例
        public float DatumAspectRatio { get; private set; }

        // 屏幕分辨率比例
        public float ScreenAspectRatio { get; private set; }

        // 本来分辨率和当前分辨率的比值
        public float ScreenScale { get; private set; }

        // UI的屏幕分辨率比值
        public float UIScreenScale { get; private set; }

        // 各界面显示缩放值
        public float AspectScale { get; private set; }

        // 当前实际的分辨率
        public Vector2 CurrentResolution { get; private set; }

        // 当前展示的分辨率(比原始分辨率小，调整后的宽高比为默认的宽高比)
        public Vector2 ShowResolution { get; private set; }

        /// <summary>
        /// Both branches of SetResolutionToDatumAspectRation set the full viewport, (0,0) to (1,1).
        /// </summary>
        public Rect CameraRect { get; private set; }
        /// <summary>
        /// Set to 1 (match height) when the screen is at least as wide as the design, and 0 (match
        /// width) otherwise.
        /// </summary>
        public float MatchWidthOrHeight { get; private set; }

        // 当前的UI分辨率，宽高比为默认的宽高比
        public Vector2 UIResolution { get; private set; }

        /// <summary>
        /// True when the screen's width-to-height ratio is larger than the design's; an equal ratio
        /// gives false.
        /// </summary>
        public bool IsOverScale { get; private set; }


        public float UIScale { get; private set; }

        /// <summary>
        /// Single-direction scaling stretches only the axis that differs from the design: x on
        /// wider screens, y otherwise. The two-axis case builds a Vector3 whose z is dropped by the
        /// conversion to Vector2.
        /// </summary>
        public Vector2 GetUIScale(bool isSingleDirection)
        {
            if (isSingleDirection)
            {
                if (!IsOverScale)
                {
                    return new Vector2(1, UIScale);
                }
                else
                {
                    return new Vector2(UIScale, 1);
                }
            }
            else
            {
                return new Vector3(UIScale, UIScale, 1);
            }
        }

        /// <summary>
        /// The same axis choice as GetUIScale, applied to the design size. For example, design
        /// 1920x1080 with UIScale 1.25 on a wider screen gives 2400x1080.
        /// </summary>
        public Vector2 GetUISize(bool isSingleDirection)
        {
            if (isSingleDirection)
            {
                if (!IsOverScale)
                {
                    return new Vector2(DatumResolution.x, DatumResolution.y * UIScale);
                }
                else
                {
                    return new Vector2(DatumResolution.x * UIScale, DatumResolution.y);
                }
            }
            return new Vector2(DatumResolution.x * UIScale, DatumResolution.y * UIScale);
        }

        // 当前分辨率比例
        public float CurrentScreenRatio
        {
            get { return MathUtils.SafeDivideFloat(OriginalResolution.x, OriginalResolution.y); }
        }
        
        public float DatumScreenRatio
        {
            get { return MathUtils.SafeDivideFloat(DatumResolution.x, DatumResolution.y); }
        }

        /// <summary>
        /// Positive when the screen is narrower than the design: 16:9 design on a 4:3 screen gives
        /// 1.778 - 1.333 = 0.444.
        /// </summary>
        public float ScreenRatioDiff
        {
            get { return DatumScreenRatio - CurrentScreenRatio; }
        }

        // 屏幕变暗
        public bool IsScreenCanDarken
        {
            // Write-only. false keeps the screen from ever sleeping, and true hands the timeout
            // back to the system setting.
            set { Screen.sleepTimeout = value ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep; }
        }

        // 是否横屏，默认或是竖屏
        public bool IsLandscape
        {
            // A square design counts as not landscape.
            get { return DatumResolution.x > DatumResolution.y; }
        }


        // datumResolution 默认显示分辨率
        public void Load(Vector2 datumResolution)
        {
            // The order matters. SetResolutionToDatumAspectRation reads OriginalResolution and
            // DatumAspectRatio, and AspectScale needs the CurrentResolution that it sets.
            DatumResolution = datumResolution;

            // 原始的分辨率, 旋转后可能会随着变化
            OriginalResolution = new Vector2(Screen.width, Screen.height);

            // 屏幕分辨率比例值
            ScreenAspectRatio = MathUtils.SafeDivideFloat(OriginalResolution.x, OriginalResolution.y);

            // 默认的分辨率比例
            DatumAspectRatio = MathUtils.SafeDivideFloat(DatumResolution.x, DatumResolution.y);

            // 将分辨率调整为默认比例
            SetResolutionToDatumAspectRation();

            // 缩放值
            AspectScale = MathUtils.SafeDivideFloat(CurrentResolution.x, DatumResolution.x);


            // 刘海屏 相关 start
            IsNotchInScreen = NativeCodeGlobalInterface.IsNotchInScreen();
            // 刘海屏 相关 end
        }

        // 获取所有相同比例的分辨率,相同时保留大的
        public List<Resolution> GetSameAspectRationResolutions()
        {
            // The test compares each resolution with Screen.width and Screen.height at call time
            // by cross-multiplication. For example, 1920x1080 on a 2560x1440 screen gives
            // 1920*1440 = 1080*2560 = 2764800, so it matches. Only an entry whose width equals the
            // last kept entry is skipped, so just the first of each run of equal widths stays.
            List<Resolution> al = new List<Resolution>();
            foreach (Resolution r in Screen.resolutions)
            {
                if (r.width * Screen.height == r.height * Screen.width)
                {
                    if (al.Count != 0)
                    {
                        if (al[al.Count - 1].width == r.width)
                        {
                            continue;
                        }
                    }

                    al.Add(r);
                }
            }
            return al;

        }

        /// <summary>
        /// 重设分辨率
        /// </summary>
        public void ResetResolution()
        {
            // The size is 10 pixels smaller than the original on each axis, in fullscreen. The log
            // shows the monitor's current mode, the stored original and the live Screen size.
            Screen.SetResolution((int) OriginalResolution.x - 10, (int) OriginalResolution.y - 10, true);
            LogManager.LogError(StringUtils.LinkText("ResetResolution:", Screen.currentResolution.width, "*", Screen.currentResolution.height, " ", (int) OriginalResolution.x, "*", (int) OriginalResolution.y, " ", Screen.width, "*", Screen.height));
        }

        /// <summary>
        /// Scans from the end for the first i whose width reaches the design width while the entry
        /// before it falls short. Widths 1280, 1920, 2560 with a design width of 1920 return the
        /// 1920 entry. Index 0 is never returned. With fewer than two entries, or no such pair,
        /// OriginalResolution comes back.
        /// </summary>
        public Vector2 GetSmallestResolutionLargerThanDatum()
        {
            List<Resolution> sames = GetSameAspectRationResolutions();
            for (int i = sames.Count - 1; i > 0; i--)
            {
                if (sames[i].width >= DatumResolution.x)
                {
                    if (sames[i - 1].width < DatumResolution.x)
                    {
                        return new Vector2(sames[i].width, sames[i].height);
                    }
                }
            }

            return OriginalResolution;
        }

        /**
         * 调节图片大小，使之与原图比例一致
         */
        public void SetResolutionToDatumAspectRation()
        {
            // Example: original 2400x1080 with design 1920x1080 gives 2400*1080 - 1080*1920 =
            // 518400, which is above 0, so the screen is wider than the design.
            float diff = OriginalResolution.x * DatumResolution.y - OriginalResolution.y * DatumResolution.x; // == original.ratio- default.ratio
            IsOverScale = diff > 0;

            // 需要匹配到16:9
            // 基础宽高不变，射线宽w = h * 16/9， 射线高 h = w * 9/16

            // 比例过大时，原始高需要拉伸 diff>0

            Vector2 show = OriginalResolution;

            UIResolution = DatumResolution;

            Vector2 expect = OriginalResolution;
            // The search only runs when the screen is larger than the design on the axis that will
            // be matched: height for wider screens, width for narrower ones. Otherwise the
            // original size is requested.
            if (diff >= 0 && OriginalResolution.y > DatumResolution.y ||
                diff < 0 && OriginalResolution.x > DatumResolution.x)
            {
                expect = GetSmallestResolutionLargerThanDatum();
            }


            // 这里必须-1，不然在edit下会有截屏黑框
            Screen.SetResolution((int)(expect.x-1), (int)(expect.y-1), true);
            Screen.fullScreen = true;

            // 相对于屏幕之前，真实的分辨率
            CurrentResolution = new Vector2(Screen.width, Screen.height);

            // The UI scale is the ratio of the screen's free axis, measured in design units, to
            // the design's size on that axis.
            float scale;

            if (diff >= 0)
            {
                // ShowResolution is computed from OriginalResolution, not from the size just
                // requested. Example: height 1081 at 16:9 gives floor(1921.8) = 1921, which is odd
                // and becomes 1920.
                show.x = (int)Math.Floor(show.y * DatumAspectRatio);
                // Windows编辑器是中间裁剪，需要向下取整保证裁剪后正好预览区域;
                // 预设Panel里面的是中间裁剪，在里面来做匹配，
                // 进入游戏后的是角落裁剪，从0,0左下角位置开始进行裁剪
                // 在0,0左下角四舍五入对称匹配的UI都不对称了
                // 16:9 -> 16:10 向下取整后UI比例不对称 2304x1296 -> 2304x1382 ，向上取整正确 2304x1296 -> 2304x1384
                if ((int) show.x % 2 != 0)
                {
                    show.x--;
                }

                CameraRect = (new Rect(new Vector2(0, 0), new Vector2(1, 1)));
                MatchWidthOrHeight = 1;

                // Example: current 2400x1080 with design 1920x1080 gives scale 1, x2 = 2400 and
                // UIScale 1.25.
                scale = MathUtils.SafeDivideFloat(CurrentResolution.y, DatumResolution.y);
                float x2 = MathUtils.SafeDivideFloat(CurrentResolution.x, scale);
                UIScale = MathUtils.SafeDivideFloat(x2, DatumResolution.x);
            }
            else
            {
                show.y = (int)Math.Floor(MathUtils.SafeDivideFloat(show.x, DatumAspectRatio));
                if ((int) show.y % 2 != 0)
                {
                    show.y--;
                }

                CameraRect = (new Rect(new Vector2(0, 0), new Vector2(1, 1)));
                MatchWidthOrHeight = 0;

                // Example: current 1440x1080 with design 1920x1080 gives scale 0.75, y2 = 1440 and
                // UIScale 1440/1080 ≈ 1.333.
                scale = MathUtils.SafeDivideFloat(CurrentResolution.x, DatumResolution.x);
                float y2 = MathUtils.SafeDivideFloat(CurrentResolution.y, scale);
                UIScale = MathUtils.SafeDivideFloat(y2, DatumResolution.y);
            }

            ShowResolution = show;

            // 显示分辨率与原图之间的比值
            ScreenScale = MathUtils.SafeDivideFloat(CurrentResolution.x, OriginalResolution.x);
            // UIScreenScale converts show pixels to design UI pixels along x, for example
            // 1920/1920 = 1 when the show width equals the design width.
            UIScreenScale = MathUtils.SafeDivideFloat(UIResolution.x, ShowResolution.x);

            LogManager.LogInfo(StringUtils.LinkText( "SetResolutionToDatumAspectRation: ",  "Origin[", OriginalResolution.x, "*",  OriginalResolution.y, "], ", "Current[", (int)(CurrentResolution.x), "*",  (int)(CurrentResolution.y), "], ", "Show[", (int)( ShowResolution.x), "*",  (int)(ShowResolution.y), "], ", "UI[", (int)(UIResolution.x), "*",  (int)(UIResolution.y), "]"));
        }
    }
}
