namespace AssemblyCSharp {
	using System;
	using UnityEngine;
	
	public class GUITimeBar : GUIComponent, IGameBlendable {
		
		float mBlendFactor = 0;
		
		GameSubsetMaterial mFill;
		GameSubsetMaterial mFillGlow;
		
		Matrix4x4 mUvRotation;
		Matrix4x4 mTranslateFrame;
		
		string mMaterialName;
		string mDrawableName;
		string mGlowName;
		
		float mStartAngle = 180.0f;
		/// <summary>
		/// The end stays just short of a full turn from the start.
		/// </summary>
		float mEndAngle = 180.0f +359.999f ;// One round.
		
		
		Vector2 mUvCenter;
		
		Color mFillColor = Color.white;
		
		/// <summary>
		/// These are the boundaries between the four mesh triangles, 90 degrees apart starting at
		/// -45.
		/// </summary>
		float[] mAngles = { -45.0f, 45.0f, 90f+45.0f, 180.0f+45f};
		
		
		
		/// <summary>
		/// Four triangles fan out from the centre (0.5, 0.5). Each one uses two adjacent corners of
		/// the unit square.
		/// </summary>
		Vector3[] mMesh = new Vector3[] {
			new Vector3(0.5f,0.5f), new Vector3(1,0), new Vector3(0,0),
			new Vector3(0.5f,0.5f), new Vector3(0,0), new Vector3(0,1),
			new Vector3(0.5f,0.5f), new Vector3(0,1), new Vector3(1,1),
			new Vector3(0.5f,0.5f), new Vector3(1,1), new Vector3(1,0)
		};
		
		public GUITimeBar(PrivotiaApplicationBase game, string name, string drawableName, string glowName, string materialName) : base(name, game) {
			this.mDrawableName = drawableName;
			this.mMaterialName = materialName;
			this.mGlowName = glowName;
		}
		
		/// <summary>
		/// Gets or sets the start angle.
		/// </summary>
		/// <value>
		/// The start angle.
		/// </value>
		public float StartAngle {
			get { return mStartAngle; }
			// Setting the start also moves the end, keeping the same sweep.
			set { mStartAngle = value; mEndAngle = mStartAngle + 359.999f; }
		}
		
		
		
		public override void OnLayout (Rect newPosition)
		{
			base.OnLayout (newPosition);
			mFill = (GameSubsetMaterial)Game.ResourceManager.GetMaterial(mMaterialName, mDrawableName, Position);
			
			if (mGlowName != null) {
				mFillGlow = (GameSubsetMaterial)Game.ResourceManager.GetMaterial(mMaterialName, mGlowName, Position);
				mTranslateFrame = mFill.uvChange(mFillGlow.UV);
			} else {
				mFillGlow = null;
			}
		}

		public String MaterialName {
			get {
				return mMaterialName;
			}
			set {
				mMaterialName = value;
				this.RequestLayout();
			}
		}

		public float BlendFactor {
			get { return mBlendFactor; }
			set { mBlendFactor = value; }
		}
		

		
		/// <summary>
		/// The y axis is flipped to bottom-up, the GLRenderer matrix and then the uv rotation are
		/// applied, and y is flipped back.
		/// </summary>
		Vector2 MultiplyGUI(Vector2 point) {
			
			// Undo the change because I multiply by screen space
			point.y = Screen.height- point.y;
			point = GLRenderer.matrix.MultiplyPoint(point);
			

			
			point = mUvRotation.MultiplyPoint(point);
			
			// fix it again.
			point.y = Screen.height - point.y;
			return point;
			
		}

	
	/// <summary>
	/// Takes the vertex triple of one mesh triangle. When uvRotate is set the order is reversed, so
	/// triangle 1 uses indices 5, 4, 3 instead of 3, 4, 5.
	/// </summary>
	void DrawTringle (int tringIdx, Rect pos, bool uvRotate) {
		int stat = tringIdx * 3;
		for (int end = stat + 3, i = stat; i < end;  ++i) {
			int offset = i;
			if (uvRotate) {
				offset = end - 1 - i + stat;
				// inverse for a clockwise selection
			}
			
			GL.TexCoord(mMesh[offset]);
			
			GL.Vertex(MultiplyGUI( GameCommon.InterpolateInRect(pos, mMesh[offset])));
		}
		
		
	}
	
	
	 void DoTextCoord(Vector2 uv, bool rotate) {
		GL.TexCoord(uv);
		
		
	}
	
	void DrawTringle (Vector2 v1, Vector2 v2, Vector2 v3, Rect pos, bool rotateUv) {
		if (rotateUv) {
			// Android side out 
			
			
			DoTextCoord( v3, rotateUv);
			GL.Vertex(MultiplyGUI(GameCommon.InterpolateInRect(pos, v3)));
			DoTextCoord( v2, rotateUv);
			GL.Vertex(MultiplyGUI(GameCommon.InterpolateInRect(pos, v2)));
			DoTextCoord( v1, rotateUv);
			GL.Vertex(MultiplyGUI(GameCommon.InterpolateInRect(pos, v1)));
			
		} else {
			DoTextCoord(v1, rotateUv);
			GL.Vertex(MultiplyGUI(GameCommon.InterpolateInRect(pos, v1)));
			DoTextCoord(v2, rotateUv);
			GL.Vertex(MultiplyGUI(GameCommon.InterpolateInRect(pos, v2)));
			DoTextCoord(v3, rotateUv);
			GL.Vertex(MultiplyGUI(GameCommon.InterpolateInRect(pos, v3)));
		}
	}
	
	
	/// <summary>
	/// Returns the second vertex of a triangle when clockwise, otherwise the third. For example,
	/// triangle 2 gives mMesh[7] or mMesh[8].
	/// </summary>
	Vector2 GetTringlePart(int trigIndex, bool clockwise) {
		int offset = trigIndex * 3 + 1;
		if (!clockwise) {
			offset ++;
		}
		return mMesh[offset]; 
	}

		protected override void OnGUI ()
		{
			// Any fade below 0.98 hides the bar completely instead of blending it.
			if (GUI.color.a < 0.98f) {
				// Color.black has an alpha of 1, and thus will not be rendered.
				// this is a pretty dirty patch, but alpha is never 0, so 0.01 is the fair choice
				return;
			}
			
			Rect pos = this.Position;
			// Converts the GUI-local position to screen space. flippos then moves the origin to
			// the bottom for the pixel matrix. For example, with screen height 600, y 100 and
			// height 50, flippos.y is 450.
			var corr = GUIUtility.GUIToScreenPoint(new Vector2());
			pos.x += corr.x;
			pos.y += corr.y;
			
			Rect flippos = pos;
			flippos.y = Screen.height - pos.y - pos.height;

			// A BlendFactor of 0 gives an empty sweep and 1 nearly a full turn. For example, start
			// 180 with factor 0.5 gives about 359.9995.
			float currentEndAngle = Mathf.Lerp(mStartAngle, mEndAngle, mBlendFactor);
			
			// 0 degree is up
			Vector2 spos = new Vector2(
				Mathf.Cos( ((-mStartAngle - 90f)*Mathf.Deg2Rad)),
				Mathf.Sin( ((-mStartAngle - 90f)*Mathf.Deg2Rad))
			    );
			Vector2 epos = new Vector2(
				Mathf.Cos( ((-currentEndAngle - 90f)*Mathf.Deg2Rad)),
				Mathf.Sin( ((-currentEndAngle - 90f)*Mathf.Deg2Rad))
			    );
			
			// The pending GLRenderer batch is ended before issuing raw GL calls.
			GLRenderer.GLEnd();
			if (mFill.Start()) {
				
				GL.PushMatrix();
				
				GL.LoadPixelMatrix();
				// We don't use DrawTexture so we don't need pixel offset
				
				
				GL.Begin(GL.TRIANGLES);
				Draw(mStartAngle, currentEndAngle, flippos, false);
				
				GL.End();
				if ( mFillGlow != null && mFillGlow.Start()) {
					
					
					GL.Begin(GL.TRIANGLES);

					// The glow pass uses angles shifted by 180 and the mirrored uv rotation.
					Draw(mStartAngle - 180.0f, currentEndAngle - 180.0f, flippos, true);
					
					GL.End();
				}
				GL.PopMatrix();
			}
		}
		
		void Draw(float startAngle, float endAngle, Rect flippos, bool rotation) {
			
			Vector2 spos = new Vector2(
				Mathf.Cos( ((-startAngle - 90f)*Mathf.Deg2Rad)),
				Mathf.Sin( ((-startAngle - 90f)*Mathf.Deg2Rad))
			    );
			Vector2 epos = new Vector2(
				Mathf.Cos( ((-endAngle - 90f)*Mathf.Deg2Rad)),
				Mathf.Sin( ((-endAngle - 90f)*Mathf.Deg2Rad))
			    );
			
			// Records whether the sweep already reaches the first boundary, which seeds the loop
			// below.
			bool exceedEdge = GameCommon.DirectionCheck(startAngle, endAngle, mAngles[0]);
			
			// The product applies from the right: move the centre to the origin, mirror y, rotate
			// by endAngle about z, then move back.
			if (rotation) {
				// Rotation
				mUvRotation = // little hack to translate vector by x,y
					Matrix4x4.TRS( this.Position.center,
					              Quaternion.identity,
					              new Vector3(1f, 1f, 1f))
						* Matrix4x4.TRS (new Vector3(0,0,0),
					                 Quaternion.AngleAxis(endAngle,
					                                      Vector3.forward), new Vector3(1f,1f,1f))
						* Matrix4x4.Scale(new Vector3(1, -1, 1))
						* Matrix4x4.TRS( - this.Position.center,
					              Quaternion.identity, new Vector3(1f, 1f, 1f));
			} else {
				mUvRotation = Matrix4x4.identity;
			}
			
			
			
			
			// Walks each boundary pair k, j. At i = 4, j wraps to 0 to close the circle.
			for (int i = 1; i < mAngles.Length + 1; ++i) {
				
				int j = i % mAngles.Length;
				int k = i - 1;
				
				bool endAngleDir = GameCommon.DirectionCheck(startAngle, endAngle, mAngles[j]);
				bool startAngleInBetween = GameCommon.DirectionCheck(mAngles[k], mAngles[j], startAngle);
				bool endAngleInBetween = GameCommon.DirectionCheck(mAngles[k], mAngles[j], endAngle);
				
				// When both ends fall in the same quadrant and the sweep is under 180, one
				// triangle between the two ray-cast points is enough.
				if (startAngleInBetween && endAngleInBetween && Math.Abs(endAngle - startAngle)< 180f) {
					Vector2 cPos = GameCommon.RectRayCast(spos);
					Vector2 cEnd = GameCommon.RectRayCast(epos);
					if (startAngle > mEndAngle) {
						DrawTringle(new Vector2(0.5f, 0.5f), cEnd, cPos, flippos, rotation);
					} else {
						DrawTringle(new Vector2(0.5f, 0.5f), cPos, cEnd, flippos, rotation);
					}
				} else {
					if (startAngleInBetween) {
						
						Vector2 cPos = GameCommon.RectRayCast(spos);
						Vector2 cEnd = GetTringlePart(k, startAngle > mEndAngle);
						
						DrawTringle(new Vector2(0.5f, 0.5f), cPos, cEnd, flippos, rotation);
					}
					if (endAngleInBetween) {
						
						
						Vector2 cPos = GameCommon.RectRayCast(epos);
						Vector2 cEnd = GetTringlePart(k, startAngle < mEndAngle);
						
						DrawTringle(new Vector2(0.5f, 0.5f), cEnd, cPos, flippos, rotation);
					}
				}
				// The whole triangle is drawn when the sweep passes both of its boundaries without
				// starting or ending inside it.
				if (endAngleDir && exceedEdge && !endAngleInBetween && !startAngleInBetween) {
					DrawTringle(k, flippos, rotation);
				}
				exceedEdge = endAngleDir;
			}
		}
		
		/// <summary>
		///
		/// Finds the direction vector, according to Bresenham Algorithm (I believe) to
		/// determine the proper rasterized version of a drawable that
		/// only consists of vector operations.
		/// I can make it to be a geometrical non-vector operation, but it needs very expensive look ups
		/// So I felt this is a much better solution
		///
		/// </summary>
		/// <param name='rect'>
		///
		/// </param>
		/// <param name='center'>
		///
		/// </param>
		/// <param name='dir'>
		///
		/// </param>
		/// <param name='position'>
		///
		/// </param>
		/// <param name='isY'>
		///
		/// </param>
		/// <param name='u'>
		///
		/// </param>
		/// <param name='v'>
		///
		/// </param>
		private Vector2 DirectionCast(Rect rect, Vector2 center,
		                              Vector2 dir, float position, bool isY, ref float u, ref float v)
		{
			//  y intercept - (x intercept) * m + center.y = tangent line.
			// if isY, change to : (center.y + (position - center.x * tanDir) = tangent line
			float intersection = isY ? (position - center.y ) / dir.y :  (position - center.x ) / dir.x;
			Vector2 posVec = intersection * dir + center;
			
			
			if (isY) {
				u = (posVec.x - rect.x) / rect.width;
				return posVec;
			}
			v =  (posVec.y - rect.y) / rect.height;
			return posVec;
		}

		protected override void Update ()
		{
			base.Update ();
		}

		public override string GUIType {
			get {
				return "GUITimeBar";
			}
		}
	}
}
