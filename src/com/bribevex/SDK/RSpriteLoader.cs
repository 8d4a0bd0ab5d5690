/*
 * Sets an Image's sprite from the sprite table, found by name or by SpriteId. Atlases are loaded
 * with Resources.LoadAll and shared per atlas path. A static map records which atlas loader each
 * Image currently uses, and reassigning an Image releases its previous loader. ReleaseAllSprites
 * releases the loaders of Images under a transform and of Images that have since been destroyed. A
 * sprite is matched by name, then by index, and otherwise by wrapping an unsliced texture in a
 * cached Sprite.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 图集加载器：按sprite表找到图集，图集按路径共享，每个Image占一份引用
    /// </summary>
    public class RSpriteLoader : AbstractResourceLoader
    {
        /// <summary>
        /// Each Image maps to the loader of the atlas it currently shows; an entry is removed only
        /// when that loader is released through ReleaseAllSprites.
        /// </summary>
        private static readonly Dictionary<Image, RSpriteLoader> s_ImageLoaders = new Dictionary<Image, RSpriteLoader>();

        private Sprite[] _sprites;
        private readonly Dictionary<string, Sprite> _wholeTextureSprites = new Dictionary<string, Sprite>();

        public static void SetSprite(Image image, string spriteName, bool isSetNativeSize = false)
        {
            // The table's name map is tried first; otherwise the string is parsed as a SpriteId
            // member name or number, and Enum.IsDefined rejects numbers that match no member.
            if (TableTemplateSprite.SpriteNameIds.TryGetValue(spriteName ?? string.Empty, out int id))
            {
                SetSprite(image, (SpriteId)id, isSetNativeSize);
                return;
            }
            if (Enum.TryParse(spriteName, out SpriteId spriteId) && Enum.IsDefined(typeof(SpriteId), spriteId))
            {
                SetSprite(image, spriteId, isSetNativeSize);
                return;
            }
            LogManager.LogError("找不到图片", spriteName);
        }

        public static void SetSprite(Image image, SpriteId spriteId, bool isSetNativeSize = false)
        {
            if (null == image)
            {
                LogManager.LogError("Image为空，图片", spriteId);
                return;
            }
            var template = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId);
            if (null == template)
            {
                LogManager.LogError("sprite表里找不到图片", spriteId);
                return;
            }

            var loader = GetShared<RSpriteLoader>(template.AtlasResourcePath, out bool isNew);
            // The atlas is loaded synchronously, and only when the shared loader was just created.
            if (isNew)
            {
                loader.LoadAtlas();
            }
            // The Image's previous atlas loader is released before the new one is recorded.
            if (s_ImageLoaders.TryGetValue(image, out var oldLoader))
            {
                oldLoader.Release();
            }
            s_ImageLoaders[image] = loader;

            image.sprite = loader.GetSprite(template);
            if (isSetNativeSize)
            {
                image.SetNativeSize();
            }
        }

        /// <summary>
        /// 释放transform下所有Image占用的图集
        /// </summary>
        public static void ReleaseAllSprites(Transform transform)
        {
            if (null == transform)
            {
                return;
            }
            foreach (var image in transform.GetComponentsInChildren<Image>(true))
            {
                if (s_ImageLoaders.TryGetValue(image, out var loader))
                {
                    // The entry is removed before Release so the map never points at a released
                    // loader.
                    s_ImageLoaders.Remove(image);
                    loader.Release();
                }
            }

            // 已销毁的Image一并释放
            var destroyedImages = new List<Image>();
            // Destroyed Images compare equal to null through Unity's equality but still work as
            // dictionary keys; they are collected first because the dictionary cannot be changed
            // while it is being enumerated.
            foreach (var image in s_ImageLoaders.Keys)
            {
                if (null == image)
                {
                    destroyedImages.Add(image);
                }
            }
            foreach (var image in destroyedImages)
            {
                s_ImageLoaders[image].Release();
                s_ImageLoaders.Remove(image);
            }
        }

        private void LoadAtlas()
        {
            string resourcePath = PathUtils.GetPathWithoutExtension(Path);
            _sprites = Resources.LoadAll<Sprite>(resourcePath) ?? new Sprite[0];
            // For a sliced atlas the result is its first sprite; otherwise it is the plain
            // texture, possibly null, which GetSprite later wraps.
            Finish(_sprites.Length > 0 ? (UnityEngine.Object)_sprites[0] : Resources.Load<Texture2D>(resourcePath));
        }

        private Sprite GetSprite(TableTemplateSprite template)
        {
            foreach (var sprite in _sprites)
            {
                if (null != sprite && sprite.name == template.SpriteName)
                {
                    return sprite;
                }
            }
            // Used only when no sprite matches by name; for example, SpriteIndex 2 in a
            // five-sprite atlas returns the third sprite.
            if (template.SpriteIndex < _sprites.Length)
            {
                return _sprites[template.SpriteIndex];
            }

            // 图集没有切分：整张贴图就是这张图片
            var texture = ResultObject as Texture2D;
            if (null == texture)
            {
                LogManager.LogError("图集里找不到图片", Path, template.SpriteName);
                return null;
            }
            // Wrapped sprites are cached by sprite name, so repeated requests reuse one Sprite per
            // name until dispose.
            if (!_wholeTextureSprites.TryGetValue(template.SpriteName, out var wholeSprite))
            {
                wholeSprite = texture.ToSprite();
                wholeSprite.name = template.SpriteName;
                _wholeTextureSprites.Add(template.SpriteName, wholeSprite);
            }
            return wholeSprite;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Releases the sprite array and the cached wrappers when the shared loader is
            // disposed.
            _sprites = null;
            _wholeTextureSprites.Clear();
        }
    }
}
