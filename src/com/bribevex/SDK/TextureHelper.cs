/*
 * Texture utilities built on Texture2D pixel arrays. They turn a texture into a full-size sprite,
 * add equal-sized textures together, rescale bilinearly, crop a rectangle, and stitch a grid of
 * sprites into one texture. The pixel methods read with GetPixels and write with SetPixels
 * followed by Apply. Sources therefore need to be CPU-readable, and each result is a new texture
 * for the caller to manage.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public static class TextureHelper
    {
        public static Sprite ToSprite(this Texture2D texture2D)
        {
            // A pivot of Vector2.zero places the sprite's pivot at its bottom-left corner.
            return Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
        }

        public static Texture2D CombineTexture2Ds(params Texture2D[] sources)
        {
            // The first source is required because its width, height and format define the result.
            // Null sources after it are skipped.
            if (null == sources || 0 == sources.Length || null == sources[0])
            {
                LogManager.LogError("参数有误");
                return null;
            }

            Color[] combinedPixels = null;
            for (int i = 0, count = sources.Length; i < count; i++)
            {
                if (null == sources[i])
                {
                    continue;
                }

                Color[] sourcePixels = sources[i].GetPixels();
                if (null == sourcePixels)
                {
                    continue;
                }

                if (null == combinedPixels)
                {
                    // The first pixel array becomes the accumulator, and each later source is
                    // added channel by channel. For example, (0.5, 0.2, 0, 1) plus (0.6, 0.1, 0,
                    // 1) gives (1.1, 0.3, 0, 2).
                    combinedPixels = sourcePixels;
                    continue;
                }
                else if (sourcePixels.Length != combinedPixels.Length)
                {
                    LogManager.LogError("参数错误");
                    continue;
                }

                for (int j = sourcePixels.Length - 1; j >= 0; j--)
                {
                    combinedPixels[j] += sourcePixels[j];
                }
            }

            Texture2D combineTexture2D = new Texture2D(sources[0].width, sources[0].height, sources[0].format, false);
            combineTexture2D.SetPixels(combinedPixels);
            combineTexture2D.Apply();

            return combineTexture2D;
        }

        /// <summary>
        /// 缩放图片
        /// from http://answers.unity3d.com/questions/1292089/how-to-resize-a-texture2d-at-runtime.html
        /// </summary>
        /// <returns>The texture.</returns>
        /// <param name="source">Source.</param>
        /// <param name="targetWidth">Target width.</param>
        /// <param name="targetHeight">Target height.</param>
        public static Texture2D ScaleTexture(this Texture2D source, int targetWidth, int targetHeight)
        {
            // Created with mipmaps. Only level 0 is filled, and Apply regenerates the other levels
            // from it.
            Texture2D newTex = new Texture2D(targetWidth, targetHeight, source.format, true);
            Color[] newTexPixels = newTex.GetPixels(0);
            float intervalX = MathUtils.SafeDivideFloat(1, targetWidth);
            float intervalY = MathUtils.SafeDivideFloat(1, targetHeight);
            int idx = 0;
            while (idx < newTexPixels.Length)
            {
                // Each destination index is split into a column, idx % targetWidth, and a row
                // taken from SafeDivideInt(idx, targetWidth), then scaled to 0..1 texture
                // coordinates. For targetWidth 4, idx 6 is column 2, so u = 0.25 * 2 = 0.5.
                // Coordinates run from 0 up to (n-1)/n.
                newTexPixels[idx] = source.GetPixelBilinear(intervalX * (idx % targetWidth), intervalY * Mathf.Floor(MathUtils.SafeDivideInt(idx, targetWidth)));
                idx++;
            }
            newTex.SetPixels(newTexPixels, 0);
            newTex.Apply();

            return newTex;
        }

        /// <summary>
        /// 提取子图片
        /// from http://answers.unity3d.com/questions/61838/trim-transparency-from-texture.html
        /// </summary>
        /// <param name="source"></param>
        /// <param name="targetRect"></param>
        /// <returns></returns>
        public static Texture2D ExtractTexture(this Texture2D source, Rect targetRect)
        {
            // The rect is floored component by component. x 10.7 with width 5.9 copies columns 10
            // through 14.
            int origX = Mathf.FloorToInt(targetRect.x);
            int origY = Mathf.FloorToInt(targetRect.y);
            int width = Mathf.FloorToInt(targetRect.width);
            int height = Mathf.FloorToInt(targetRect.height);

            Color[] cropSpot = source.GetPixels(origX, origY, width, height);

            // Uses the default texture format with mipmaps, not the source's format.
            Texture2D newTex = new Texture2D(width, height);
            newTex.SetPixels(cropSpot);
            newTex.Apply();

            return newTex;
        }

        /// <summary>
        /// Stitches a grid of sprites row by row. Index j moves right along a row, and index i
        /// moves up a row. When isLeftHalf is set, the first sprite in every row contributes only
        /// the half that starts at its horizontal midpoint. Each copy is clipped to the space left
        /// inside targetRect's size.
        /// </summary>
        public static Texture2D ExtractTextures(this Sprite[][] sources, Rect targetRect, bool isLeftHalf = true)
        {
            int width = Mathf.FloorToInt(targetRect.width);
            int height = Mathf.FloorToInt(targetRect.height);

            int origX = 0;
            int origY = 0;

            Texture2D newTex = new Texture2D(width, height);

            for (int i = 0; i < sources.Length; i++)
            {
                for (int j = 0; j < sources[i].Length; j++)
                {
                    var sprite = sources[i][j];

                    // Example: width 100, origX 0, and a first sprite 60 wide with isLeftHalf.
                    // maxWidth = min(100, 30) = 30, read from rect.x + 30. A next sprite 80 wide
                    // gives min(70, 80) = 70.
                    int maxWidth =(int)System.Math.Min(width - origX, (isLeftHalf && 0 == j)? MathUtils.SafeDivideFloat(sprite.rect.width, 2) : sprite.rect.width);
                    int maxHeight = (int)System.Math.Min(height - origY, sprite.rect.height);

                    Color[] cropSpot = sprite.texture.GetPixels(
                        (isLeftHalf && 0 == j) ? (int)MathUtils.SafeDivideFloat(sprite.rect.width, 2) + (int)sprite.rect.x : (int)sprite.rect.x,
                        (int)sprite.rect.y,
                        maxWidth,
                        maxHeight
                    );

                    newTex.SetPixels(origX, origY, maxWidth, maxHeight, cropSpot);
                    origX += maxWidth;
                }

                origX = 0;
                // Each row advances by the height of that row's first sprite, whatever the heights
                // of the other sprites in the row.
                origY += (int)ContainerUtils.First(sources[i]).rect.height;
            }

            newTex.Apply();

            return newTex;
        }
    }
}
