/*
 * Collects the assets assigned to a resources object's public fields and resolves them by name as
 * drawables, materials, audio clips and fonts. Init reflects over the fields once: atlases go into
 * a list named after their fields, and every other supported asset goes into a dictionary keyed by
 * field name. Every lookup reads those two collections, so Init must run first. A name starting
 * with '-' is served from GamePersistantData, which is created lazily, and a name of the form
 * 'a-b' becomes a GameDoubleDrawable built from two lookups. The remaining types are the drawables
 * and materials those lookups return, plus string links that recompute text when the language
 * changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace AssemblyCSharp
{
    [Serializable]
    public class GameResources
    {
        /// <summary>
        /// Lists the exact resource types that Init and LoadObject register; a field whose type
        /// merely derives from one of them does not match.
        /// </summary>
        private List<Type> mTypes;
        private List<GameAtlas> mAtlases;
        /// <summary>
        /// Keyed by field name, so names must be unique across this object and every
        /// ParsableResource field it expands; Dictionary.Add throws ArgumentException on a
        /// duplicate.
        /// </summary>
        private Dictionary<string, GameResourceBase> mItems;

        private GamePersistantData mPersistantData;

        public GameResources()
        {
        }

        public void Update()
        {
            // Created on first use, here or in GetWebDrawable, whichever runs first; both paths
            // load all drawables into memory before the object is used.
            if (mPersistantData == null)
            {
                mPersistantData = new GamePersistantData();
                mPersistantData.LoadAllDrawablesToMemory();
            }
            mPersistantData.Update();
        }
        /// <summary>
        /// Builds the format that GetDrawableByName splits apart again: "icon" and "small" give
        /// "icon-small". Neither part may contain a dash, or the split no longer yields two parts.
        /// </summary>
        public static string GetDoubleDrawableName(string original, string small)
        {
            return original + "-" + small;
        }
        public IGameDrawable GetDrawableByName(string name, Rect dest, out float left, out float top, out float right, out float bottom)
        {
            // The leading '-' test runs before the pair split below, so web names that contain
            // further dashes are never treated as pairs; they carry no padding.
            if (name.StartsWith("-"))
            {
                left = 0;
                right = 0;
                top = 0;
                bottom = 0;
                return GetWebDrawable(name);

            }
            if (name.Contains("-"))
            {
                left = 0;
                right = 0;
                top = 0;
                bottom = 0;
                // Exactly two parts are required: "a-b" gives a pair, while "a-b-c" splits into
                // three and returns null. Each half uses the overload that drops padding, and a
                // missing half makes the whole lookup null.
                string[] parts = name.Split('-');
                if (parts.Length != 2)
                    return null;
                IGameDrawable d1 = GetDrawableByName(parts[0], new Rect());
                IGameDrawable d2 = GetDrawableByName(parts[1], new Rect());
                if (d1 == null || d2 == null)
                    return null;
                return new GameDoubleDrawable(d1, d2);
            }
            GameResourceBase ret = null;
            IGameDrawable new_ret = null;
            // There is no break, so when several atlases hold the frame, the last one in list
            // order is used.
            foreach (GameAtlas a in mAtlases)
            {
                if (a.ContainsFrame(name))
                {
                    new_ret = a.CreateDrawable(name);
                }
            }

            // With no dictionary entry, the atlas drawable (or null) is returned with zero
            // padding.
            if (!mItems.TryGetValue(name, out ret))
            {
                left = 0;
                right = 0;
                top = 0;
                bottom = 0;
                return new_ret;
            }
            // A non-texture entry under this name is logged first; the cast below then throws
            // InvalidCastException.
            if (ret as GameTextureSet == null)
            {
                GameLogger.DebugLog(name);
                GameLogger.DebugLog(ret.GetType().Name);
            }
            GameTextureSet set = (GameTextureSet)ret;
            left = set.PadLeft;
            right = set.PadRight;
            top = set.PadTop;
            bottom = set.PadBottom;
            // An atlas frame takes priority over the set's X1 texture, but the set still supplies
            // the padding.
            if (new_ret != null)
                return new_ret;
            return new GameTextureDrawable(set.X1);
        }
        public Vector2 GetDrawableCenter(string name)
        {
            // Unlike the drawable lookup, the first matching atlas wins here; with no match, the
            // center defaults to (0.5, 0.5).
            foreach (GameAtlas a in mAtlases)
            {
                if (a.ContainsFrame(name))
                {
                    return a.GetCenter(name);
                }
            }

            return new Vector2(0.5f, 0.5f);
        }
        public IGameDrawable GetDrawableByName(string name, Rect dest)
        {
            float l, t, r, b;
            return GetDrawableByName(name, dest, out l, out t, out r, out b);
        }
        public abstract class ParsableResource
        {
            protected ParsableResource()
            {

            }
        }
        /// <summary>
        /// atlasName must be the field name of a loaded atlas, because GetAtlasByName returns null
        /// for any other name.
        /// </summary>
        public Rect GetAtlasSubset(string atlasName, string frameName)
        {
            GameAtlas atlas = GetAtlasByName(atlasName);
            return atlas.GetFrameRect(frameName);
        }
        private GameAtlas GetAtlasByName(string name)
        {
            foreach (GameAtlas a in mAtlases)
            {
                // Atlas names are the field names assigned in Init or LoadObject.
                if (a.name == name)
                {
                    return a;
                }
            }
            return null;
        }
        public IGameDrawable GetWebDrawable(string name)
        {
            // The leading '-' is dropped and the rest is split at the first dash only:
            // "-abc-def-g" gives "abc" and "def-g", while "-abc" has one part and returns null.
            // The two parts go to GamePersistantData.GetDrawable as its two arguments.
            string[] parts = name.Substring(1).Split(new char[] { '-' }, 2);
            if (parts.Length < 2)
                return null;
            if (mPersistantData == null)
            {
                mPersistantData = new GamePersistantData();
                mPersistantData.LoadAllDrawablesToMemory();
            }

            IGameDrawable drawable = mPersistantData.GetDrawable(parts[0], parts[1]);
            return drawable;
        }
        /// <summary>
        /// Works like GetDrawableByName without padding or pair names. A '-' prefix goes to the web
        /// lookup; otherwise the first atlas holding the frame is used, then the texture set's X1.
        /// A name found in none of these gives null.
        /// </summary>
        public IGameDrawable GetDefaultDrawableByName(string name)
        {
            if (name.StartsWith("-"))
            {
                return GetWebDrawable(name);
            }
            GameResourceBase ret = null;

            foreach (GameAtlas a in mAtlases)
            {
                if (a.ContainsFrame(name))
                {
                    return a.CreateDrawable(name);
                }
            }

            if (!mItems.TryGetValue(name, out ret))
            {
                return null;
            }
            return new GameTextureDrawable(((GameTextureSet)ret).X1);
        }

        /// <summary>
        /// Resolves the drawable first. If it cannot take a material (null or another drawable
        /// type), it falls back to the whole texture of an atlas whose field name is DrawableName.
        /// Null is returned if neither is found or MateiralName has no entry; an entry of another
        /// type makes the cast throw.
        /// </summary>
        public IMaterial GetMaterialByName(string MateiralName, string DrawableName, Rect drawableDest)
        {
            GameResourceBase materialResource;
            GameResourceBase drawableResource = null;
            IMaterialAssignable materialAssignable = null;
            materialAssignable = GetDrawableByName(DrawableName, drawableDest) as IMaterialAssignable;
            if (materialAssignable == null)
            {
                GameAtlas atlas = GetAtlasByName(DrawableName);
                if (atlas != null)
                {
                    materialAssignable = new GameSubsetDrawable(atlas.Texture, new Rect(0, 0, 1, 1));
                }
            }
            if (materialAssignable == null)
                return null;
            if (!mItems.TryGetValue(MateiralName, out materialResource))
            {
                return null;
            }
            return materialAssignable.CreateMaterial(((GameMaterialSet)materialResource).X1);

        }

        /// <summary>
        /// Entries come from AudioClip fields wrapped under their field name; a non-audio entry
        /// with this name makes the cast throw.
        /// </summary>
        public AudioClip GetAudioClip(string name)
        {
            GameResourceBase ret = null;
            if (!mItems.TryGetValue(name, out ret))
            {
                return null;
            }
            return ((GameAudioClipSet)ret).Clip;

        }
        public GameFontSet GetFontByName(string Name)
        {
            GameResourceBase ret = null;
            if (!mItems.TryGetValue(Name, out ret))
            {
                return null;
            }
            return (GameFontSet)ret;

        }

        /// <summary>
        /// Expands one ParsableResource-derived object with the same field rules as Init, except
        /// that it does not look inside nested ParsableResource fields. A null object is ignored.
        /// </summary>
        private void LoadObject(object obj)
        {
            if (obj == null)
                return;

            FieldInfo[] fields = obj.GetType().GetFields();
            foreach (FieldInfo fi in fields)
            {
                if (fi.FieldType == typeof(GameAtlas))
                {
                    GameAtlas atlas = (GameAtlas)fi.GetValue(obj);
                    if (atlas != null)
                    {
                        atlas.name = fi.Name;
                        mAtlases.Add(atlas);
                    }
                }
                else if (fi.FieldType == typeof(AudioClip))
                {
                    // AudioClip fields are wrapped even when the field holds null, so the name is
                    // still registered and GetAudioClip returns null for it.
                    GameAudioClipSet set = new GameAudioClipSet();
                    set.Clip = (AudioClip)fi.GetValue(obj);
                    set.Name = fi.Name;
                    mItems.Add(set.Name, set);
                }
                else
                {
                    foreach (Type t in mTypes)
                    {
                        // The field type must equal a registered type and derive from
                        // GameResourceBase; the value takes the field name before it is
                        // registered.
                        if (fi.FieldType == t && fi.FieldType.IsSubclassOf(typeof(GameResourceBase)))
                        {
                            GameResourceBase attr = (GameResourceBase)fi.GetValue(obj);
                            attr.Name = fi.Name;
                            mItems.Add(attr.Name, attr);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recreates both collections and refills them from this object's public fields, so a
        /// second call starts from empty; mPersistantData is left as it is.
        /// </summary>
        public void Init()
        {
            mAtlases = new List<GameAtlas>();
            mTypes = new List<Type>();
            mTypes.Add(typeof(GameTextureSet));
            mTypes.Add(typeof(GameMaterialSet));
            mTypes.Add(typeof(GameFontSet));
            mTypes.Add(typeof(GameFrameSet));
            mTypes.Add(typeof(GameAudioClipSet));
            mItems = new Dictionary<string, GameResourceBase>();


            // GetType() reflects on the runtime type, so the public fields of a subclass are what
            // supply the assets.
            FieldInfo[] fields = GetType().GetFields();
            foreach (FieldInfo fi in fields)
            {
                if (fi.FieldType == typeof(GameAtlas))
                {
                    GameAtlas atlas = (GameAtlas)fi.GetValue(this);
                    if (atlas != null)
                    {
                        atlas.name = fi.Name;
                        mAtlases.Add(atlas);
                    }
                }
                else if (fi.FieldType == typeof(AudioClip))
                {
                    GameAudioClipSet set = new GameAudioClipSet();
                    set.Clip = (AudioClip)fi.GetValue(this);
                    set.Name = fi.Name;
                    mItems.Add(fi.Name, set);
                }
                else
                {
                    // A ParsableResource field is expanded into its own fields; its type is not in
                    // mTypes, so the loop below adds nothing for it.
                    if (fi.FieldType.IsSubclassOf(typeof(ParsableResource)))
                    {
                        LoadObject(fi.GetValue(this));
                    }
                    foreach (Type t in mTypes)
                    {
                        if (fi.FieldType == t && fi.FieldType.IsSubclassOf(typeof(GameResourceBase)))
                        {
                            GameResourceBase attr = (GameResourceBase)fi.GetValue(this);
                            attr.Name = fi.Name;
                            mItems.Add(fi.Name, attr);
                            break;
                        }
                    }
                }

            }
        }
    }

    [Serializable]
    public class GameRoundPadInfo
    {
        public float StartPad;
        public float EndPad;
    }
    public class GameSimpleAudioClip : IGameAudioClip
    {
        private AudioClip mAudioClip;
        public GameSimpleAudioClip(AudioClip audioClip)
        {
            mAudioClip = audioClip;
        }
        /// <summary>
        /// PlayOneShot plays the clip on the source without replacing the source's assigned clip.
        /// </summary>
        public void PlayOnAudioSource(AudioSource source)
        {
            source.PlayOneShot(mAudioClip);
        }
    }

    /// <summary>
    /// Draws a drawable as nine patches whose edge sizes are fractions of the source:
    /// mHorizEdgeSize of its width and mVertEdgeSize of its height. Corners keep their proportions
    /// while the sides and center stretch, and edge thickness on screen scales with the
    /// destination's other axis.
    /// </summary>
    public class GameSmartNinePatchDrawable : IGameDrawable
    {
        private float mHorizEdgeSize;
        private float mVertEdgeSize;
        private IGameDrawable mDrawable;
        private float mPadLeft;
        private float mPadTop;
        private float mPadRight;
        private float mPadBottom;
        public GameSmartNinePatchDrawable(IGameDrawable drawable, float horizEdge, float vertEdge, float padLeft, float padTop, float padRight, float padBottom)
        {
            mHorizEdgeSize = horizEdge;
            mVertEdgeSize = vertEdge;
            mDrawable = drawable;
            mPadLeft = padLeft;
            mPadRight = padRight;
            mPadBottom = padBottom;
            mPadTop = padTop;
        }

        /// <summary>
        /// Insets the rect by the padding fractions, scaling left and right by the destination
        /// height and top and bottom by its width, the same cross-axis scaling Draw uses for the
        /// edges.
        /// </summary>
        public Rect GetPaddedRect(Rect position)
        {
            float pixelBound = (mVertEdgeSize * mDrawable.Height);

            pixelBound = position.width * (pixelBound / (2 * mDrawable.Width));

            float left = position.height * (mPadLeft * mDrawable.Width / (2 * mDrawable.Height));
            float right = position.height * (mPadRight * mDrawable.Width / (2 * mDrawable.Height));
            float top = position.width * (mPadTop * mDrawable.Height / (2 * mDrawable.Width));
            float bottom = position.width * (mPadBottom * mDrawable.Height / (2 * mDrawable.Width));
            return new Rect(position.x + left, position.y + top, position.width - left - right, position.height - top - bottom);
        }
        public void Draw(Rect position)
        {
            if (Event.current.type != EventType.repaint)
                return;
            // Edge height on screen is the source edge in pixels times the destination width over
            // twice the source width. For a 100x50 source with mVertEdgeSize 0.2, the edge is 10
            // pixels, and a 200-wide destination gives 200 * 10 / 200 = 10. The horizontal edge is
            // derived the same way from the destination height.
            float pixelBound = (mVertEdgeSize * mDrawable.Height);

            pixelBound = position.width * (pixelBound / (2 * mDrawable.Width));
            float pixelBoundHoriz = (mHorizEdgeSize * mDrawable.Width);
            pixelBoundHoriz = position.height * (pixelBoundHoriz / (2 * mDrawable.Height));


            // Source patches in top-down order: four corners, the left and right sides, the top
            // and bottom strips, then the center; destPos lists the matching screen rects in the
            // same order.
            Rect[] sourcePos =
			{

				new Rect(0, 0, mHorizEdgeSize, mVertEdgeSize),
				new Rect(0, 1 - mVertEdgeSize, mHorizEdgeSize, mVertEdgeSize),
				new Rect(1 - mHorizEdgeSize, 0, mHorizEdgeSize, mVertEdgeSize),
				new Rect(1 - mHorizEdgeSize, 1 - mVertEdgeSize, mHorizEdgeSize, mVertEdgeSize),

				new Rect(0, mVertEdgeSize, mHorizEdgeSize, 1 - 2 * mVertEdgeSize),
				new Rect(1 - mHorizEdgeSize, mVertEdgeSize, mHorizEdgeSize, 1 - 2 * mVertEdgeSize),
				new Rect(mHorizEdgeSize, 0, 1 - 2 * mHorizEdgeSize, mVertEdgeSize),
				new Rect(mHorizEdgeSize, 1 - mVertEdgeSize, 1 - 2 * mHorizEdgeSize, mVertEdgeSize),
				new Rect(mHorizEdgeSize, mVertEdgeSize, 1 - 2 * mHorizEdgeSize, 1 - 2 * mVertEdgeSize)
			};
            Rect[] destPos =
			{
				new Rect(0, 0, pixelBoundHoriz, pixelBound), new Rect(0, position.height - pixelBound, pixelBoundHoriz, pixelBound), new Rect(position.width - pixelBoundHoriz, 0, pixelBoundHoriz, pixelBound),  new Rect(position.width - pixelBoundHoriz, position.height - pixelBound, pixelBoundHoriz, pixelBound),
				new Rect(0, pixelBound, pixelBoundHoriz, position.height - 2 * pixelBound), new Rect(position.width - pixelBoundHoriz, pixelBound, pixelBoundHoriz, position.height - 2 * pixelBound), new Rect(pixelBoundHoriz, 0, position.width - 2 * pixelBoundHoriz, pixelBound),  new Rect(pixelBoundHoriz, position.height - pixelBound, position.width - 2 * pixelBoundHoriz, pixelBound),
				new Rect(pixelBoundHoriz, pixelBound, position.width - 2 * pixelBoundHoriz, position.height  - 2 * pixelBound),
			};
            for (int i = 0; i < destPos.Length; ++i)
            {
                destPos[i].x += position.x;
                destPos[i].y += position.y;
                Rect r = sourcePos[i];
                // Flips the patch to a bottom-origin texture rect: a patch at y 0 with height 0.2
                // moves to y 0.8.
                r.y = 1 - r.yMax;
                r.height = r.height;
                mDrawable.DrawSubset(destPos[i], r);
            }
        }
        public void DrawSubset(Rect position, Rect subset)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Smallest size that shows both edges unscaled, in source pixels: a horizontal edge of 0.2
        /// on a 100-pixel-wide source gives 40.
        /// </summary>
        public int Width
        {
            get
            {
                return (int)(mHorizEdgeSize * 2 * mDrawable.Width);
            }
        }
        public int Height
        {
            get
            {
                return (int)(mVertEdgeSize * 2 * mDrawable.Height);
            }
        }
    }

    /// <summary>
    /// Draws one normalized rectangle of a texture, such as an atlas frame or, when built by
    /// GetMaterialByName, the whole texture as (0, 0, 1, 1).
    /// </summary>
    public class GameSubsetDrawable : IGameDrawable, IMaterialAssignable
    {
        private Texture mTexture;
        private IGameDrawable mDrawable;
        private Rect mSubset;
        private Rect newSubSet;

        private int mWidth;
        private int mHeight;
        private Rect? mLastSubset;
        public GameSubsetDrawable(Texture tex, Rect subset)
        {
            mTexture = tex;
            mDrawable = new GameTextureDrawable(mTexture);
            mSubset = subset;
            // Pixel size of the subset: a 512-pixel texture with a subset width of 0.25 gives 128.
            mWidth = (int)(tex.width * mSubset.width);
            mHeight = (int)(tex.height * mSubset.height);
        }
        public Rect Subset
        {
            get
            {
                return mSubset;
            }
        }
        public IGameDrawable BaseDrawable
        {
            get
            {
                return mDrawable;
            }
        }

        public IMaterial CreateMaterial(Material mat)
        {
            return new GameSubsetMaterial(mat, mTexture, mSubset);
        }
        public void Draw(Rect position)
        {

            GLRenderer.Render(position, mTexture, mSubset);
        }

        public void DrawSubset(Rect position, Rect subset)
        {
            // Maps a rect given relative to this subset into whole-texture coordinates. With
            // mSubset x 0.5 and width 0.25, a subset x 0.2 with width 0.5 becomes x 0.55 with
            // width 0.125. The result is kept in a reused field.
            newSubSet.x = mSubset.x + subset.x * mSubset.width;
            newSubSet.y = mSubset.y + subset.y * mSubset.height;
            newSubSet.width = subset.width * mSubset.width;
            newSubSet.height = subset.height * mSubset.height;


            GLRenderer.Render(position, mTexture, newSubSet);
        }

        public int Width
        {
            get
            {
                return mWidth;
            }
        }
        public int Height
        {
            get
            {
                return mHeight;
            }
        }
    }
    public class GameSubsetMaterial : IMaterial
    {
        private Rect mUv;
        private Material mMaterial;
        private Texture mTexture;
        public GameSubsetMaterial(Material material, Texture texture, Rect uv)
        {
            mUv = uv;
            mMaterial = material;
            mTexture = texture;
        }
        public Rect UV { get { return mUv; } }
        public Matrix4x4 uvChange(Rect uv)
        {
            Matrix4x4 scale = Matrix4x4.Scale(new Vector3(1 / mUv.width, 1 / mUv.height, 1.0f));

            Matrix4x4 Offset = Matrix4x4.TRS(new Vector3(-mUv.xMin, -mUv.yMin), Quaternion.identity, new Vector3(1, 1, 1));
            Matrix4x4 uOffeset = Matrix4x4.TRS(new Vector3(uv.xMin, uv.yMin), Quaternion.identity, new Vector3(1, 1, 1));
            Matrix4x4 uScale = Matrix4x4.Scale(new Vector3(uv.width, uv.height, 1.0f));
            return uOffeset * Offset;
        }

        /// <summary>
        /// Acts only during Repaint and returns false otherwise. Scale and offset come from the uv
        /// rect, so mesh coordinates 0..1 land on that rectangle, and the result of SetPass(0) says
        /// whether the pass can be used for drawing.
        /// </summary>
        public bool Start()
        {
            if (Event.current.type != EventType.Repaint)
                return false;
            mMaterial.mainTexture = mTexture;
            mMaterial.mainTextureScale = new Vector2(mUv.width, mUv.height);
            mMaterial.mainTextureOffset = new Vector2(mUv.xMin, mUv.yMin);

            return mMaterial.SetPass(0);
        }
    }
    public class GameTextureCache
    {
        public GameTextureCache()
        {

        }
    }

    public class GameTextureDrawable : IGameDrawable, IMaterialAssignable
    {
        private Texture mTexture;
        /// <summary>
        /// The constructor throws ArgumentNullException on a null texture, so no instance is ever
        /// created around a null texture.
        /// </summary>
        public GameTextureDrawable(Texture tex)
        {
            mTexture = tex;
            if (tex == null)
                throw new System.ArgumentNullException();
        }
        public Texture Texture
        {
            get
            {
                return mTexture;
            }
        }
        public IMaterial CreateMaterial(Material mat)
        {
            // The material covers the whole texture, with uv (0, 0, 1, 1).
            return new GameSubsetMaterial(mat, mTexture, new Rect(0, 0, 1, 1));
        }
        public void Draw(Rect position)
        {
            if (Event.current.type != EventType.Repaint)
                return;
            GLRenderer.Render(position, mTexture, new Rect(0, 0, 1, 1));
        }
        public void DrawSubset(Rect position, Rect subset)
        {
            if (Event.current.type != EventType.Repaint)
                return;
            GLRenderer.Render(position, mTexture, subset);
        }

        public int Width
        {
            get
            {
                return mTexture.width;
            }
        }
        public int Height
        {
            get
            {
                return mTexture.height;
            }
        }
    }

    /// <summary>
    /// Registered by field name in Init. GetDrawableByName passes out its four pads and falls back
    /// to X1 when no atlas holds the name.
    /// </summary>
    [Serializable]
    public class GameTextureSet : GameResourceBase
    {
        public float PadLeft;
        public float PadTop;
        public float PadRight;
        public float PadBottom;
        public Texture X1;
        public Texture X2;
        public Texture X4;
    }

    /// <summary>
    /// Draws a drawable as a top edge, a bottom edge and a stretched center, with edges sized in
    /// source pixels and adjusted by the resource manager.
    /// </summary>
    public class GameVerticalStretchDrawable : IGameDrawable
    {
        private IGameDrawable mDrawable;
        private float mEdgeSize;
        private GameResourceManager mConverter;
        public GameVerticalStretchDrawable(IGameDrawable drawable, float edgeSize, GameResourceManager converter)
        {
            mConverter = converter;
            mDrawable = drawable;
            mEdgeSize = edgeSize;
        }
        public void Draw(Rect position)
        {
            if (Event.current.type != EventType.repaint)
                return;
            // Edge height is mEdgeSize times the source height in pixels, passed through
            // AdjustDimention before use; the center gets whatever is left after both edges.
            float pixelBound = (mEdgeSize * mDrawable.Height);
            pixelBound = mConverter.AdjustDimention((int)pixelBound);


            Rect sourceUpper = new Rect(0, 0, 1, mEdgeSize);
            Rect sourceLower = new Rect(0, 1 - mEdgeSize, 1, mEdgeSize);
            Rect sourceCenter = new Rect(0, mEdgeSize, 1, 1 - 2 * mEdgeSize);

            Rect destUpper = position;
            destUpper.height = pixelBound;
            Rect destLower = position;
            destLower.y = position.y + position.height - pixelBound;
            destLower.height = pixelBound;

            Rect destCenter = new Rect(position.xMin, position.yMin + pixelBound, position.width, position.height - 2 * pixelBound);


            // The top screen band takes the source rect at 1 - mEdgeSize and the bottom band takes
            // the one at 0. This matches the y flip GameSmartNinePatchDrawable applies, since
            // subset y runs opposite to screen y.
            mDrawable.DrawSubset(destUpper, sourceLower);
            mDrawable.DrawSubset(destLower, sourceUpper);
            mDrawable.DrawSubset(destCenter, sourceCenter);

        }
        public void DrawSubset(Rect position, Rect subset)
        {
            throw new NotImplementedException();
        }
        public int Width
        {
            get
            {
                return mDrawable.Width;
            }
        }
        public int Height
        {
            get
            {
                // Both edges in source pixels, plus 5.
                return (int)(mEdgeSize * 2 * mDrawable.Height) + 5;
            }
        }
    }

    public class FormatedStringLink : StringResourseLinkBase
    {
        private string mId;
        private object[] mArgs;
        public FormatedStringLink(GameResourceManager app, string id, params object[] args)
            : base(app)
        {
            mId = id;
            // The format arguments are captured once here and reapplied on every refresh.
            mArgs = args;
        }
        protected override string Refresh()
        {
            return mManager.InternalFormatStringResource(mId, mArgs);
        }
    }

    public class RTFStringLink : StringResourseLinkBase
    {
        private string mId;
        private GUITextSpan[] mSpan;
        public RTFStringLink(GameResourceManager app, string id, params GUITextSpan[] span)
            : base(app)
        {
            mId = id;
            mSpan = span;
        }
        protected override string Refresh()
        {
            return mManager.InternalRTFFormatStringResource(mId, mSpan);
        }
    }

    public class SimpleStringResourceLink : StringResourseLinkBase
    {
        private string mId;

        public SimpleStringResourceLink(GameResourceManager app, string id)
            : base(app)
        {
            mId = id;
        }
        protected override string Refresh()
        {
            string ret = mManager.InternalGetStringResource(mId);
            return ret;
        }
    }

    /// <summary>
    /// Caches a language-dependent string and recomputes it through Refresh, which each subclass
    /// implements with a GameResourceManager lookup.
    /// </summary>
    public abstract class StringResourseLinkBase : IGameLanguageResourceLink
    {
        private string mCurrent;
        private IGameLanguageResource mLanguage;
        protected abstract string Refresh();
        public StringResourseLinkBase(GameResourceManager manager)
        {
            mManager = manager;
        }

        protected GameResourceManager mManager { get; private set; }

        /// <summary>
        /// Compares the manager's current language with the last one seen, by reference. On a
        /// change, including the first call when a language is set, the text is recomputed and
        /// Changed is raised.
        /// </summary>
        public void Update()
        {
            IGameLanguageResource language = mManager.GetLanguageResource();
            if (mLanguage != language)
            {
                InnerRefresh();
            }
            mLanguage = language;
        }
        public event Action Changed;
        private void InnerRefresh()
        {
            mCurrent = Refresh();
            if (Changed != null)
            {
                Changed();
            }
        }
        public string Data
        {
            get
            {
                // Data is computed on first read without raising Changed; later recomputation
                // happens only through Update.
                if (mCurrent == null)
                {
                    mCurrent = Refresh();
                }
                return mCurrent;
            }
        }
    }

    /// <summary>
    /// A scene component whose subclasses hand out a GameResources instance through mCopy.
    /// </summary>
    [Serializable]
    public abstract class ResourcesMonobehavior : MonoBehaviour
    {
        private void Start()
        {

        }
        public abstract GameResources mCopy { get; }
    }
}
