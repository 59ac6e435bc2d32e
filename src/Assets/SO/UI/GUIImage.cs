/*
 * Draws a named or given drawable inside the component. The stretch flags choose whether the
 * drawable is loaded as nine-patch, vertically stretched, horizontally stretched or plain
 * (optionally mirrored). CreateDraw computes the destination rectangle (mDraw) and, for plain
 * drawables, the normalized source area (mDest), optionally fitting the image inside the bounds
 * while keeping its proportions. Layout reloads the drawable and recomputes both. A drawable that
 * reports a 1x1 size is watched in Update until its real size appears.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp
{
	public class GUIImage : GUIComponent, IGUIDefaultSizeable
	{

		private IGameDrawable mDrawable;
		
		private string mDrawableName;
		
		private bool mWrap;

		private bool mLayout;
		
		private Rect mDraw;
		
		private bool mHorizontal;
		private bool mVertical;
		
		private Rect mDest;
		
		private bool mCutHoriz;
		private bool mCutVert;
		
		private bool mMirror;
		
		private bool mIsLive;
		
		public GUIImage (PrivotiaApplicationBase game, string name) : this(game,name,null,false)
		{
		}
		public GUIImage (PrivotiaApplicationBase game, string name, string drawableName) : this(game,name,drawableName,false)
		{
		}
		public GUIImage(PrivotiaApplicationBase game, string name, string drawableName, bool wrap) : base(name,game)
		{
			mDrawableName = drawableName;
			mWrap = wrap;
		}
		
		public bool CutImageVertical
		{
			get {return mCutVert;}
			set {
				mCutVert = value;
				CreateDraw();
			}
		}
		public bool CutImageHorizontal
		{
			get {return mCutHoriz;}
			set {
				mCutHoriz = value;
				CreateDraw();
			}
		}
		
		/// <summary>
		/// Default sizes fall back to 1 when there is no drawable.
		/// </summary>
		public int DefaultSizeX 
		{
			get
			{
				if (mDrawable == null)
				{
					return 1;
				}
				
				return mDrawable.Width;
			}
		}
		
		public int DefaultSizeY
		{
			get 
			{
				if (mDrawable == null)
				{
					return 1;
				}
				
				return mDrawable.Height;
			}
		}
		
		protected IGameDrawable Drawable
		{
			get 
			{
				return mDrawable;
			}
		}
		
		public bool Mirror
		{
			get {return mMirror;}
			// Only reloads the drawable; mirroring applies just to plain, unstretched drawables.
			set
	        {
				mMirror = value;
				GetDrawable();
			}
		}
		
		public string DrawableName
		{
		    get {return mDrawableName;}
		    set
		    {
		        mDrawableName = value;
				GetDrawable();
				CreateDraw();
			}
		}
		
		public bool HorizontalStretch
		{
			get { return mHorizontal;}
			set
			{
				// Marks the layout stale, so the next OnGUI reloads the drawable with the new
				// stretch mode.
				mHorizontal = value;
				mLayout = true;
			}
		}
		
		public bool VerticalStretch
		{
			get {return mVertical;}
			set
			{
				mVertical = value;
				mLayout = true;
			}
		}
		
		protected override void OnGUI ()
		{
			if (mLayout)
			{
				GetDrawable();
			}
			
			if (mDrawable != null) 
			{
				if(HorizontalStretch || VerticalStretch)
				{
					mDrawable.Draw(mDraw);
				}
				else
				{	
					// Plain drawables draw only the mDest part of the source, given in 0–1
					// coordinates.
					mDrawable.DrawSubset(mDraw, mDest); 
				}
			}
		}
		
		public override void Collapse (float x, float y)
		{
			float dx = x-Position.x;
			float dy = y-Position.y;
			
			base.Collapse (x, y);
			mDraw.x += dx;
			mDraw.y += dy;
		}

		/// <summary>
		/// Clearing DrawableName makes GetDrawable skip loading, so the assigned drawable is kept
		/// and CreateDraw still runs for it.
		/// </summary>
		public void SetDrawable(IGameDrawable drawable)
		{
			mDrawable = drawable;
			DrawableName = null;
		}
		
		private void GetDrawable()
		{
			if (mDrawableName != null)
			{
				if (HorizontalStretch && VerticalStretch)
				{
					mDrawable = Game.ResourceManager.GetNinePatchDrawable(mDrawableName,Position,0.45f,0.45f);
				}
				else if (VerticalStretch)
				{
					mDrawable = Game.ResourceManager.GetVecrticalStrechDrawable(mDrawableName,Position,0.5f);
				}
				else if (HorizontalStretch)
				{
					mDrawable = Game.ResourceManager.GetHorizontalStrechDrawable(mDrawableName,Position,0.5f,false);
				}
				else
				{
					mDrawable = Game.ResourceManager.GetDrawable(mDrawableName, Position);
					if (mMirror && mDrawable != null)
					{
						mDrawable = new GameMirrorDrawable(mDrawable);
					}
				}
			}
			
			// A 1x1 drawable is watched, and Update recomputes the draw rectangles once it reports
			// another size.
			mIsLive = false;
			if (mDrawable != null)
			{
				if (mDrawable.Width == 1 && mDrawable.Height == 1)
				{
					mIsLive = true;
				}
			}
		}
		
		public override void OnLayout (Rect newPosition)
		{
			mLayout = false;
			GetDrawable();
			
			CreateDraw();
		}
		
		private void CreateDraw()
		{
			mDraw = Position;
			// By default, mDest covers the whole image in normalized coordinates.
			mDest = new Rect(0,0,1,1);
			
			if (CutImageVertical && CutImageHorizontal)
			{
				throw new NotImplementedException();
			}
			
			if (mDrawable == null)
			{
				return;
			}
			
			if (CutImageVertical)
			{
				float height = GameCommon.GetHeightProportionalStrech(mDrawable.Width,Position);
				// Dividing by the image height turns the proportional height into the fraction of
				// the image shown, from the top.
				float height2 = height / mDrawable.Height;
				mDest = new Rect(0,0,1,height2);
			}
			else if (CutImageHorizontal)
			{
				float width = GameCommon.GetWidthProportionalStrech(mDrawable.Height,Position);
				float width2 = width / mDrawable.Width;
				mDest = new Rect(0,0,width2,1);
			}
			
			// Keeps the aspect ratio inside the bounds: full height when the matching width fits,
			// otherwise full width, then centred. A width of 150 in a 200x100 box gives a centred
			// 150x100 rectangle.
			if (mWrap)
			{
				float width = GameCommon.GetWidthProportionalStrech(Position.height,mDrawable);
				if (width < Position.width)
				{
					mDraw = new Rect(0,0,width,Position.height);
				}
				else
				{
					float height = GameCommon.GetHeightProportionalStrech(Position.width,mDrawable);
					mDraw = new Rect(0,0,Position.width,height);
				}
				mDraw.center = Position.center;
			}
		}
		
		protected override void Update ()
		{
			base.Update ();
			
			if (mIsLive)
			{
				if (mDrawable != null)
				{
					if (!(mDrawable.Width == 1 && mDrawable.Height == 1))
					{
						CreateDraw();
						mIsLive = false;
					}
				}
			}
		}

        public override string GUIType
        {
            get { return "Image"; }
        }
		
		/// <summary>
		/// Only stores the flag. It takes effect at the next CreateDraw, from layout, a new
		/// drawable name or a cut setting.
		/// </summary>
		public void SetWrap(bool enabled)
		{
			mWrap = enabled;
		}
	}
}
