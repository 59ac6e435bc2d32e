/*
 * Renders a time series as a scrolling line graph, drawn with Unity's immediate-mode GL as one
 * textured quad per segment, plus an optional filled area under the line. Recalculate turns the
 * time-sorted points into quads in pixel space, with y flipped so it grows upward. DrawGraph then
 * shifts those quads left as time passes, clips them to the scroll area and emits them. Live
 * updates arrive through AssetUpdated, which reshapes only the last quad. It commits a new point
 * and quad once the time gap since the last stored point exceeds GraphDensity. A full Recalculate
 * runs only when the view range grows or the data is replaced.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Draws lines between points but is responsible only for data rendering. Does not perform any calculation other than heavy graphical ones.
	/// </summary>
	public class GUILineGraphDisplay : GUIGraphGridDisplay
	{
		/// <summary>
		/// Holds one segment. a–d are its geometry corners, clipA–clipD are the clipped copies that
		/// are actually drawn, Trim suppresses drawing, and uv carries per-corner texture
		/// coordinates for fill quads.
		/// </summary>
		private class Quad {
			public Vector3 a;
			public Vector3 b;
			public Vector3 c;
			public Vector3 d;

			public Vector3 clipA;
			public Vector3 clipB;
			public Vector3 clipC;
			public Vector3 clipD;
			public bool Trim;
			public Quad uv;

			/// <summary>
			/// Resets the drawn corners to the unclipped geometry, including the texture quad, so a
			/// fill quad is drawn whole until ClipLineQuadVertical trims it.
			/// </summary>
			public void CreateClip() {
				this.clipA = a;
				this.clipB = b;
				this.clipC = c;
				this.clipD = d;

				if (uv != null) {
					uv.CreateClip();
				}
			}
		}

		private IMaterial mGraphMaterial = null;
		private IMaterial mFillMaterial = null;
		/// <summary>
		/// Stored as half the requested thickness, so each corner is offset this far on either side
		/// of the segment.
		/// </summary>
		private float mHalfLineThickness = 0;
		private string mMaterialName;
		private PrivotiaApplicationBase mApp;

		private string mDrawableName;
		private string mFillName;
		/// <summary>
		/// When true, the line is extended to the left edge at x = 0, and corners far outside the
		/// vertical destination bounds are trimmed.
		/// </summary>
		private bool mIsMain = true;
		private bool mFill;

		/// <summary>
		/// When fill is on, these two lists are kept parallel: AddLine appends to both and
		/// DrawGraph removes the first of both together.
		/// </summary>
		private System.Collections.Generic.LinkedList<Quad> mLineQuadsLinked = new System.Collections.Generic.LinkedList<Quad>();		
		private System.Collections.Generic.LinkedList<Quad> mFillQuadsLinked = new System.Collections.Generic.LinkedList<Quad>();
		/// <summary>
		/// Kept ordered by Time. The vertical mark search and Recalculate's "previous point" logic
		/// depend on that order.
		/// </summary>
		private List<GraphPoint> mPoints = new List<GraphPoint>();

		public GUILineGraphDisplay(PrivotiaApplicationBase app, string materialName, string drawableName, string fillName, float lineThickness, bool isMain, bool fill) {
			mFillName = fillName;
			mFill = fill;
			mIsMain = isMain;
			mApp = app;
			mMaterialName = materialName;
			mDrawableName = drawableName;
			mHalfLineThickness = lineThickness * 0.5f;
		}

		public int PointCount {
			get {
				return mPoints.Count;
			}
		}

		public GraphPoint GetPoint(int index) {
			return mPoints[index];
		}

		private Rect mDestination;

		/// <summary>
		/// After Recalculate this is pixels per rate unit, and TimeToX is pixels per millisecond. A
		/// zero TimeToX means no layout has succeeded yet.
		/// </summary>
		private float RateToY;
		private float TimeToX;
		private decimal mMaxViewRate = decimal.MinValue;
		private decimal mMinViewRate = decimal.MaxValue;
		/// <summary>
		/// Set by Clear so that the next DrawGraph rebuilds the quads before drawing.
		/// </summary>
		private bool mCleared = true;

		/// <summary>
		/// Maps the normalized mouse x back to a time. For example, 0.5 × width 600 = 300 px; 300 /
		/// 0.01 px per ms = 30000 ms after currentStartTime.
		/// </summary>
		private DateTime TimeFromMousePosX() {
			double apparentX = mMousePosXNormalized * mDestination.width;

			double ticks = apparentX / TimeToX;
			return currentStartTime + TimeSpan.FromMilliseconds(ticks);
		}

		/// <summary>
		/// Does nothing until scales exist. Recomputes when the mouse moved, or when the graph end
		/// date drifted more than 2 s since the mark was last computed.
		/// </summary>
		protected override void UpdateVerticalMark() {
			if (TimeToX == 0) {
				return;
			}

			if (mDeltaMousePosX != 0 || Math.Abs((Parent.EndDate - mVerticalMarkLastEndTime).TotalMilliseconds) > 2000) {
				CalculateVerticalMarkValues();
			}
		}

		/// <summary>
		/// Searches from the previously selected index rather than from the start. Small mouse
		/// moves then touch only a few points. Returns -1 when no displayed point lies before the
		/// last index.
		/// </summary>
		private int ClosestVerticalMarkIndex(DateTime mouseTime) {
			int minIndex = 1;
			int maxIndex = mPoints.Count - 1;
			int realMinIndex = mMinDisplayedIndex;

			if (mLastSelectedIndex < maxIndex || mLastSelectedIndex > maxIndex) {
				mLastSelectedIndex = realMinIndex;
			}

			if (realMinIndex >= maxIndex) {
				return -1;
			}		

			DateTime lastSelectedTime = mPoints[mLastSelectedIndex].Time;
			int ret = mLastSelectedIndex;

			// Walks backward to the first point earlier than the mouse, or forward to the point
			// just before the first later one. If nothing matches, it keeps the start index.
			if (mouseTime < lastSelectedTime) {
				for (int i = mLastSelectedIndex; i >= realMinIndex; i--) {
					if (mPoints[i].Time < mouseTime) {
						ret = i;
						break;
					}
				}
			} else {
				for (int i = mLastSelectedIndex+1; i <= maxIndex; i++) {
					if (mPoints[i].Time > mouseTime) {
						ret = i-1;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// The calculate vertical mark values.
		/// Three things must be calculated:
		/// 1. X position in normalized coordinates 
		/// 2. X value - Time of selected point
		/// 3. Y value - Rate of selected point
		/// </summary>
		private void CalculateVerticalMarkValues() {
			// 1. Determine what Time the mouse pointer is currently at
			DateTime mouseTime = TimeFromMousePosX();

			// 2. Determine which index of Points has the closest Time to mouseTime
			int closestIdx = ClosestVerticalMarkIndex(mouseTime);

			// With no candidate, the selection resets and a null position hides the mark.
			if (closestIdx == -1) {
				this.mLastSelectedIndex = 0;
				Parent.VerticalMark.DrawPosXNormalized = null;
				return;
			}

			this.mLastSelectedIndex = closestIdx;

			// As percent, we'll have this.
			double percentOfTimeFrame = (mouseTime - currentStartTime).TotalMilliseconds / Parent.DisplayTime.TotalMilliseconds;
			Parent.VerticalMark.DrawPosXNormalized = (float) percentOfTimeFrame;

			Parent.VerticalMark.StringValues = mGraphRateLink.Data + ": " + mPoints[closestIdx].Rate + " " + mGraphTimeLink.Data + ": " + mPoints[closestIdx].Time;
			mVerticalMarkLastEndTime = Parent.EndDate;
		}

		/// <summary>
		/// Reshapes the most recently added quad (and its fill quad) to span the two points, then
		/// clips it. The interp values become the fill texture's v coordinate at each end.
		/// </summary>
		private void SetLastLine(Vector2 pointA, Vector2 PointB, float halfthickness, float interpA, float interpB) {
			// Ordering the endpoints by y fixes the direction of the normal, so the corner winding
			// is the same for every segment.
			if (pointA.y > PointB.y) {
				var temp = pointA;
				pointA = PointB;
				PointB = temp;
				float tempf = interpA;
				interpA = interpB;
				interpB = tempf;
			}			
			Vector2 normal = (pointA - PointB).normalized;
			Vector2 normPerp = new Vector2(normal.y, -normal.x);

			//Doing this makes lines too short

			Vector2 x = pointA;
			Vector2 z = PointB;

			// normal points from PointB toward pointA, so both ends are pushed outward by a
			// quarter of the thickness.
			pointA = pointA + normal * halfthickness * 0.5f;
			PointB = PointB - normal * halfthickness * 0.5f;

			Vector2 A = pointA;
			Vector2 B = pointA;
			Vector2 C = PointB;
			Vector2 D = PointB;			
			
			A -= halfthickness * normPerp;
			B += halfthickness * normPerp;
			C -= halfthickness * normPerp;
			D += halfthickness * normPerp;

			// Both AddLine and AssetUpdated rely on a quad already being present here. With none,
			// the geometry is computed but discarded.
			if (mLineQuadsLinked.Count == 0) {
				return;
			}
			var q = mLineQuadsLinked.Last.Value;
			q.a = A;
			q.b = B;
			// Corners are stored around the rectangle (A, B, D, C) so GL.QUADS draws a
			// non-self-intersecting quad.
			q.c = D;
			q.d = C;
			ClipLineQuad(q);

			//Now for fill quad
			if (mFill) {
				q = mFillQuadsLinked.Last.Value;			
				
				// The fill uses the original, unextended endpoints, with x floored to whole
				// pixels, and is ordered left to right so a is top-left and b is top-right.
				B = x;
				D = z;

				B.x = Mathf.Floor(B.x);
				D.x = Mathf.Floor(D.x);
				if (B.x > D.x) {
					Vector2 ttemp = B;
					B = D;
					D = ttemp;
					float tempf = interpA;
					interpA = interpB;
					interpB = tempf;					
				}
				
				q.a = B;
				q.b = D;

				// The bottom edge sits at the graph baseline: GUI y = destination height, flipped
				// into the upward-y space the quads use.
				D.y = UnityEngine.Screen.height - mDestination.height;				
				B.y = D.y;

				q.c = D;
				q.d = B;

				// Top corners take the line's interp as v, where the maximum rate gives 0 and the
				// minimum gives 1. Bottom corners keep v = 1, so the texture is sampled according
				// to where the point sits in the rate range.
				q.uv.a = a;
				q.uv.b = b;
				q.uv.a.y = interpA;
				q.uv.b.y = interpB;
				q.uv.c = c;
				q.uv.d = d;
				q.CreateClip();
				q.Trim = false;

				// A fill quad with any non-finite or out-of-range corner is skipped when drawing.
				if (!CheckVectorValue(q.a) ||
				    !CheckVectorValue(q.b) ||
				    !CheckVectorValue(q.c) ||
				    !CheckVectorValue(q.d)) {
					q.Trim = true;
				}

			}
		}

		/// <summary>
		/// Moves the left endpoint onto x = clipX when the segment crosses it. Afterwards the swap
		/// is undone, so each ref keeps its original role.
		/// </summary>
		private void ClipVericalLine(ref Vector3 pointA, ref Vector3 PointB, float clipX) {				
			bool did = false;
			if (pointA.x > PointB.x) {
				Vector2 temp = pointA;
				pointA = PointB;
				PointB = temp;
				did = true;
			}

			var ret = GameCommon.SegmenetVerticalIntersection(pointA, PointB, clipX);
			if (ret != null) {
				pointA = ret.Value;
			}

			if (did) {
				Vector2 temp = pointA;
				pointA = PointB;
				PointB = temp;		
			}
		}

		/// <summary>
		/// Endpoints are ordered by y, so pointA is the lower one. A segment entirely on the outer
		/// side of either bound returns false; otherwise the endpoint past the bound is moved onto
		/// it. The swap stays applied to the caller's refs.
		/// </summary>
		private bool ClipLines(ref Vector3 pointA, ref Vector3 PointB) {
			if (pointA.y > PointB.y) {
				Vector2 temp = pointA;
				pointA = PointB;
				PointB = temp;
			}

			//Clip top
			if (mClipTop != null) {
				if (PointB.y < mClipTop.Value) {
					return false;
				}
				
				var ret = GameCommon.SegmenetHorizontalIntersection(pointA, PointB, mClipTop.Value);
				if (ret != null) {
					pointA= ret.Value;
				}
			}

			if (mClipBottom != null) {
				if (pointA.y > mClipBottom.Value) {
					return false;
				}

				var ret = GameCommon.SegmenetHorizontalIntersection(pointA, PointB, mClipBottom.Value);
				if (ret != null) {
					PointB = ret.Value;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns false when either long edge (a–d or b–c) lies entirely left of clipX, which
		/// means the quad has scrolled out. Otherwise it cuts both edges at clipX and clamps the
		/// fill quad's left corners there.
		/// </summary>
		private bool ClipLineQuadVertical(Quad q, Quad fill, float clipX) {
			if (q.a.x < clipX && q.d.x < clipX) {
				return false;
			}

			if (q.b.x < clipX && q.c.x < clipX) {
				return false;
			}

			ClipVericalLine(ref q.clipA, ref q.clipD, clipX);
			ClipVericalLine(ref q.clipB, ref q.clipC, clipX);

			if (mFill) {
				fill.clipB = fill.b;
				fill.clipC = fill.c;
				fill.clipA = fill.a;
				fill.clipD = fill.d;

				if (fill.clipA.x < clipX) {
					fill.clipA.x = clipX;
					fill.clipD.x = clipX;
				}
				
			}
			return true;
		}

		/// <summary>
		/// Rejects infinite or NaN coordinates. For the main graph, it also rejects corners more
		/// than 20 px above or below the destination once flipped back to GUI y.
		/// </summary>
		private bool CheckVectorValue(Vector3 v) {
			if (float.IsInfinity(v.x) || float.IsInfinity(v.y)) {
				return false;
			}
			
			if (float.IsNaN(v.x) || float.IsNaN(v.y)) {
				return false;
			}

			if (mIsMain) {
				float flippedY = UnityEngine.Screen.height - v.y;
				if (flippedY + 20  < 0 || flippedY - 20 > mDestination.height) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Always starts from the unclipped corners, so repeated calls do not compound earlier
		/// clipping.
		/// </summary>
		private void ClipLineQuad(Quad q) {	
			q.clipA = q.a;
			q.clipB = q.b;
			q.clipC = q.c;
			q.clipD = q.d;
			q.Trim = false;

			q.Trim = !ClipLines(ref q.clipA, ref q.clipD);
			q.Trim |=  !ClipLines(ref q.clipB, ref q.clipC);

			if (!CheckVectorValue(q.clipA) || 
			    !CheckVectorValue(q.clipB) || 
			    !CheckVectorValue(q.clipC) || 
			    !CheckVectorValue(q.clipD)) {
				q.Trim = true;
			}
		}

		private void AddLine(Vector2 pointA, Vector2 PointB, float halfthickness, float interpA, float interpB) {
			Quad q = new Quad();
			Quad fill = null;

			if (mFill) {
				fill = new Quad();
				fill.uv = new Quad();
				mFillQuadsLinked.AddLast(fill);
			}

			mLineQuadsLinked.AddLast(q);
			SetLastLine(pointA, PointB, halfthickness, interpA, interpB);
		}

		private IGameLanguageResourceLink mGraphRateLink = null;
		private IGameLanguageResourceLink mGraphTimeLink = null;

		/// <summary>
		/// prev and accumilated are accepted but not read here. Texture coordinates come from the
		/// quad's own uv copy.
		/// </summary>
		private void MaterialDrawFillQuad(Quad q, float? clipTop, float? clipBottom, Quad prev, ref float accumilated) {
			if (q.Trim) {
				return;
			}

			GL.TexCoord(q.uv.clipA);
			GL.Vertex(q.clipA);
			GL.TexCoord(q.uv.clipB);
			GL.Vertex(q.clipB);
			GL.TexCoord(q.uv.clipC);
			GL.Vertex(q.clipC);
			GL.TexCoord(q.uv.clipD);			
			GL.Vertex(q.clipD);

		}

		/// <summary>
		/// Line quads all map the same unit square (the a–d fields), so the line texture is
		/// stretched along each segment.
		/// </summary>
		private void MaterialDrawQuad(Quad q, float? clipTop, float? clipBottom)
		{
			if (q.Trim) {
				return;
			}
			
			GL.TexCoord(a);
			GL.Vertex(q.clipA);
			GL.TexCoord(b);
			GL.Vertex(q.clipB);
			GL.TexCoord(c);
			GL.Vertex(q.clipC);
			GL.TexCoord(d);			
			GL.Vertex(q.clipD);
		}

		/// <summary>
		/// Clips and emits a single line immediately, with no cached quad. Unlike SetLastLine, it
		/// extends each end by the full half thickness.
		/// </summary>
		private void MaterialDrawLine(Vector2 pointA, Vector2 PointB, float halfthickness, float? clipTop, float? clipBottom)
		{
			if (pointA.y > PointB.y) {
				var temp = pointA;
				pointA = PointB;
				PointB = temp;
			}

			//Clip top
			if (clipTop != null) {
				if (PointB.y < clipTop.Value) {
					return;
				}
				
				var ret = GameCommon.SegmenetHorizontalIntersection(pointA, PointB, clipTop.Value);
				if (ret != null) {
					pointA= ret.Value;
				}
			}

			if (clipBottom != null) {
				if (pointA.y > clipBottom.Value) {
					return;
				}
				
				var ret = GameCommon.SegmenetHorizontalIntersection(pointA, PointB, clipBottom.Value);
				if (ret != null) {
					PointB = ret.Value;
				}
			}

			Vector2 normal = (pointA - PointB).normalized;
			Vector2 normPerp = new Vector2(normal.y, -normal.x);

			pointA = pointA + normal * halfthickness;
			PointB = PointB - normal * halfthickness;

			Vector2 A = pointA;
			Vector2 B = pointA;
			Vector2 C = PointB;
			Vector2 D = PointB;			
			
			A -= halfthickness * normPerp;
			B += halfthickness * normPerp;
			C -= halfthickness * normPerp;
			D += halfthickness * normPerp;
			
			GL.TexCoord(new Vector2(0, 0));
			GL.Vertex(A);
			GL.TexCoord(new Vector2(1, 0));
			GL.Vertex(B);
			GL.TexCoord(new Vector2(1, 1));
			GL.Vertex(D);
			GL.TexCoord(new Vector2(0, 1));			
			GL.Vertex(C);
		}

		/// <summary>
		/// Per frame, the quads are not rebuilt: a translation matrix scrolls them, and only the
		/// last quad is re-clipped unless the clip bounds changed.
		/// </summary>
		public override void DrawGraph(Rect Destination) {	
			base.DrawGraph (Destination);

			if (mCleared) {
				mCleared = false;
				Recalculate(Destination);
			}

			if (mLineQuadsLinked.Count > 0) {

				GLRenderer.GLEnd();

				if (mGraphMaterial.Start()) {
					offset = UnityEngine.GUIUtility.GUIToScreenPoint(Vector2.zero);
					offset += Destination.min;
					offset.y = -offset.y;
					
					DateTime endTime = Parent.EndDate;					
					currentStartTime = endTime - Parent.DisplayTime;

					// Pixels scrolled since the last Recalculate. For example, at 0.01 px per ms,
					// 5 s later gives 50 px, and every quad shifts left by that much.
					timeOffset = (float) ((currentStartTime - startTime).TotalMilliseconds * TimeToX);
					if (timeOffset < 0) {
						timeOffset = 0;
					}

					offset.x -= timeOffset;
					
					Matrix4x4 proj = Matrix4x4.TRS(new Vector3(offset.x, offset.y, 0), Quaternion.identity, new Vector3(1, 1, 1));

					Rect r = new Rect(0, 0, Screen.width, Screen.height);
					if (GUIScrollList.CurrentClipRect != null) {
						r = GUIScrollList.CurrentClipRect.Value;
					}

					float? clipTop = null;
					float? clipBottom = null;
					// The clip bounds come from the enclosing scroll list's clip rect, or from the
					// whole screen, converted into the translated quad space. A null bound means
					// no clipping on that side.
					if (r.y > offset.y) {
						clipBottom = Screen.height - r.y - offset.y;
					}

					if (r.yMax < Destination.height - offset.y) {
						clipTop = Screen.height - r.yMax - offset.y;
					}					

					bool wasDifferent = false;

					// Recalculate stores NaN in both fields, and a NaN or null always compares
					// unequal here. So the first draw after a rebuild always re-clips every quad.
					if (clipTop != mClipTop || clipBottom != mClipBottom) {
						mClipTop = clipTop;
						mClipBottom = clipBottom;

						wasDifferent = true;
					}
					
					UnityEngine.GL.PushMatrix();
					UnityEngine.GL.LoadPixelMatrix();
					UnityEngine.GL.MultMatrix(proj);
					
					UnityEngine.GL.Begin(UnityEngine.GL.QUADS);
					UnityEngine.GL.SetRevertBackfacing(false);

					//does not make sense to not loop 
					//(since, refreshing is done coarsely, whenever GraphDensity seconds pass, it does not add a point to the graph, but updates the last poin.
					//this means the last two points are very near to each other., and checking few things would save hardware cycles
					//also column later is determined from the time the last point has been updated.
					if(!wasDifferent){
						ClipLineQuad(mLineQuadsLinked.Last.Value);
					}
					Quad fillQuad = null;
					if (mFill) {
						fillQuad = mFillQuadsLinked.First.Value;
					}
					// Only the oldest quad is tested each frame, so at most one scrolled-out
					// segment (and its fill) is dropped per frame.
					if (!ClipLineQuadVertical(mLineQuadsLinked.First.Value, fillQuad, mDestination.x - offset.x)) {
						mLineQuadsLinked.RemoveFirst();
						if (mFill) {
							mFillQuadsLinked.RemoveFirst();
						}
					}

					foreach  (Quad q in mLineQuadsLinked) {
						if (wasDifferent) {
							ClipLineQuad(q);
						}
						MaterialDrawQuad(q, null, null);						
					}

					if (mFill) {

						// The line batch is closed so the fill material can be started for its own
						// batch.
						UnityEngine.GL.End();
						if (mFillMaterial.Start()) {
							UnityEngine.GL.Begin(UnityEngine.GL.QUADS);

							Quad prev = null;
							float accumilated = 0;
							for (var node = mFillQuadsLinked.First; node != null; node = node.Next) {
								// While mLastIsSet is false, the last fill quad is still the
								// placeholder or an unreshaped copy, so it is skipped.
								if (mLastIsSet == false && node.Next == null) {
									continue;
								}
								MaterialDrawFillQuad(node.Value, null, null, prev, ref accumilated);
								prev = node.Value;
							}

							// Adds a synthetic quad from the last drawn fill quad's right edge
							// across to the destination width, so the fill continues level to the
							// right edge.
							if (prev != null) {
								Quad q2 = new Quad();
								q2.clipA = prev.clipB;
								q2.clipB = prev.clipB;
								q2.clipC = prev.clipC;
								q2.clipD = prev.clipC;


								q2.clipB.x = mDestination.width;
								q2.clipC.x = mDestination.width;

								q2.uv = new Quad();
								q2.uv.clipA = prev.uv.clipB;
								q2.uv.clipB = prev.uv.clipB;
								q2.uv.clipC = prev.uv.clipC;
								q2.uv.clipD = prev.uv.clipC;

								q2.uv.clipB.x = 1;
								q2.uv.clipC.x = 1;
								q2.uv.clipA.x = 0;
								q2.uv.clipD.x = 0;

								MaterialDrawFillQuad(q2, null, null, prev, ref accumilated);
							}
						}
					}
	
					
					// Closes whichever batch is open (line or fill) and restores the matrix pushed
					// above.
					GL.End();
					GL.PopMatrix();
				}
	
			}		

			GridDrawer.DrawTop (Parent, Destination);
		}

		/// <summary>
		/// Loads the line material, plus the fill material when fill is on, before building
		/// geometry against the new destination.
		/// </summary>
		public override void OnLayout(Rect Destination) {
			base.OnLayout(Destination);
			mGraphMaterial = mApp.ResourceManager.GetMaterial(mMaterialName, mDrawableName, new Rect());
			if (mFill) {
				mFillMaterial = mApp.ResourceManager.GetMaterial (mMaterialName, mFillName, new Rect());
			}
			Recalculate(Destination);
		}

		/// <summary>
		/// Insert the specified p and sorts.
		/// </summary>
		/// <param name="p">P.</param>
		public void InsertPoint(GraphPoint p) {
			// Locate the index where to place p.
			int shouldInsertAt = mPoints.Count;
			// Inserts before the first point with a later time, so equal times keep arrival order.
			// It then rebuilds all quads.
			for (int i = 0; i < mPoints.Count; i++) {
				if (p.Time < mPoints[i].Time) {
					shouldInsertAt = i;
					break;
				}
			}

			if (shouldInsertAt != -1) {
				mPoints.Insert(shouldInsertAt, p);
				Recalculate(mDestination);
			}
		}

		private float? mClipTop = null;
		private float? mClipBottom = null;

		/// <summary>
		/// Rebuilds every quad from mPoints against the destination. Together with the scale
		/// factors it sets, it is the baseline that DrawGraph and AssetUpdated build on.
		/// </summary>
		public void Recalculate(Rect Destination) {
			mDestination = Destination;

			mLineQuadsLinked.Clear();
			mFillQuadsLinked.Clear();

			mMinViewRate = Parent.MinViewRate;
			mMaxViewRate = Parent.MaxViewRate;		

			RateToY = (float) (mMaxViewRate - mMinViewRate);

			mClipTop = float.NaN;
			mClipBottom = float.NaN;


			// A near-zero rate range leaves the graph without quads, and TimeToX keeps its earlier
			// value.
			if (RateToY < 0.00001f) {
				return;
			}

			DateTime endTime = Parent.EndDate;

			TimeToX = (float) (Destination.width / Parent.DisplayTime.TotalMilliseconds);
			startTime = endTime -  Parent.DisplayTime;
	
			
			// For example, height 200 and range 10 give 20 px per unit. A rate 2.5 above minimum
			// gives GUI y = 200 − 50 = 150, stored as Screen.height − 150, with interp 1 − 2.5/10
			// = 0.75.
			RateToY = Destination.height / RateToY;

			interpY = 1f / (float) (mMaxViewRate - mMinViewRate);


			float halfthickness = mApp.ResourceManager.AdjustDimention(mHalfLineThickness);
		
			bool first = true;	
			Vector2? lastPoint = null;
			float lastInterp = 0; 

			mMinDisplayedIndex = -1;

			for (int i = 0; i < mPoints.Count; i++) 
			{				
				GraphPoint p = mPoints[i];

				//No point to calculate this point if it's not shown
				//But this should be calculated as previous point in order for the lines
				//to be extended from left
				if (p.Time < startTime) {
					continue;
				}

				if (mMinDisplayedIndex == -1) {
					mMinDisplayedIndex = i;
				}

				float x, y;

				float normalizedDiff = (float)(p.Rate - mMinViewRate);

				y = Destination.height - RateToY * normalizedDiff;
	
				float interpolatedY = 1 - normalizedDiff * interpY;

				x = (float) ((p.Time - startTime).TotalMilliseconds * TimeToX);

				Vector2 pp = new Vector2(x, Screen.height - y);

				Vector2 edgeStart;

				// For the main graph, the first visible point is joined to the last hidden one,
				// and that segment is cut at x = 0 so the line enters from the left edge.
				if (first && mIsMain) {
					first = false;
					if (i > 0) {
						var tempPoint = mPoints[i - 1];

						normalizedDiff = (float)(tempPoint.Rate - mMinViewRate);
						
						y = Destination.height - RateToY * normalizedDiff;
						
						x = (float) ((tempPoint.Time - startTime).TotalMilliseconds * TimeToX);
						
						lastPoint = new Vector2(x, Screen.height - y);

						var ret = GameCommon.SegmenetVerticalIntersection(lastPoint.Value, pp, 0);
						if (ret != null) {
							lastPoint = ret.Value;
						}
					}
				}

				if (lastPoint == null) {
					lastPoint = pp;
					// With no earlier point, the main graph starts with a flat segment from x = 0
					// at the first point's height.
					if (mIsMain) {
						edgeStart = new Vector2(0, pp.y);
						AddLine(edgeStart, pp, mHalfLineThickness, interpolatedY, interpolatedY);
					}

				} else {
					AddLine(lastPoint.Value, pp, mHalfLineThickness, lastInterp, interpolatedY);
					lastInterp = interpolatedY;
					lastPoint = pp;
				}

			}

			if (mMinDisplayedIndex == -1) {
				mMinDisplayedIndex = 0;
			}

			if (lastPoint != null) {
				// A zero-length placeholder quad at the last point, which AssetUpdated reshapes
				// through SetLastLine as live values arrive.
				AddLine (lastPoint.Value, lastPoint.Value, mHalfLineThickness, 1, 1);				
			}

			mLastIsSet = false;
		}

		private float interpY;

		/// <summary>
		/// Resetting the view range to the extreme values makes the next AssetUpdated see a wider
		/// range and fall through to a full Recalculate.
		/// </summary>
		public override void Clear ()
		{
			base.Clear ();

			mLineQuadsLinked.Clear();
			mFillQuadsLinked.Clear ();
			mPoints.Clear();
			mCleared = true;
			mLastIsSet = false;
			mMaxViewRate = decimal.MinValue;
			mMinViewRate = decimal.MaxValue;
		}

		/// <summary>
		/// Takes only the first series of platform data. Other data types, or empty series, leave
		/// the graph cleared.
		/// </summary>
		public override void SetGraphData(AppGraphDataBase data)
		{
			Clear();
			
			//First find exact data.
			
			AppPlatformGraphDataObject platformData = data as AppPlatformGraphDataObject;
			if (platformData == null) {
				return;
			}
			
			if (platformData.series == null || platformData.series.Length == 0) {
				return;
			}
			
			AppPlatformGraphSeriesObject series = platformData.series [0];
			
			int pointCount = series.PointCount ();
			
			for (int i = 0; i < pointCount; i++) {
				mPoints.Add (series.GetPoint (i));
			}
			
			Recalculate (mDestination);

			mGraphRateLink = mApp.ResourceManager.GetStringResource("GraphRate");
			mGraphTimeLink = mApp.ResourceManager.GetStringResource("GraphTime");
			
		}

		public override void Refresh ()
		{
			base.Refresh ();
			Recalculate(mDestination);
		}

		private bool mLastIsSet = false;

		private int mMinDisplayedIndex = 0;
		private int mLastSelectedIndex = 0;

		private float timeOffset;
		private Vector2 offset;
		private DateTime currentStartTime;
		private DateTime mVerticalMarkLastEndTime;
		private DateTime startTime;

		/// <summary>
		/// Unit-square texture corners shared by all line quads and used as the default fill uv.
		/// </summary>
		Vector3 a = new Vector3(0, 0, 0);
		Vector3 b = new Vector3(1, 0, 0);
		Vector3 c = new Vector3(1, 1, 0);
		Vector3 d = new Vector3(0, 1, 0);

		/// <summary>
		/// Applies a live value. A wider view range triggers a full rebuild; otherwise only the
		/// last quad is reshaped, and a point is committed once GraphDensity has passed since the
		/// last stored one.
		/// </summary>
		public override void AssetUpdated (GraphPoint point)
		{
			base.AssetUpdated (point);

			decimal minRate = Parent.MinViewRate;

			float halfthickness = mApp.ResourceManager.AdjustDimention(mHalfLineThickness);

			bool first = mPoints.Count == 0;

			Vector2? prevPoint = null;
			bool firstConditionMeet = false;

			GraphPoint lastPoint = new GraphPoint();
			if (!first) {
				lastPoint = mPoints[mPoints.Count-1];
				if (lastPoint.Time < startTime) {
					firstConditionMeet = true;
				}
				// The update time is clamped so it never precedes the last stored point, which
				// keeps mPoints ordered.
				if (point.Time < lastPoint.Time) {
					point.Time = lastPoint.Time;
				}
			}

			if (minRate < mMinViewRate || Parent.MaxViewRate > mMaxViewRate) {
				mPoints.Add(point);
				Recalculate(mDestination);
          		return;
			}
			
			float x, y;
			
			float normalizedDiff = (float)(point.Rate - mMinViewRate);
			
			y = mDestination.height - RateToY * normalizedDiff;

			x = (float) ((point.Time - startTime).TotalMilliseconds * TimeToX);

			float interpolatedY = 1-normalizedDiff * interpY;
			Vector2 pp = new Vector2(x, Screen.height- y);

			normalizedDiff = (float)(lastPoint.Rate - mMinViewRate);
			
			y = mDestination.height - RateToY * normalizedDiff;
			
			x = (float) ((lastPoint.Time - startTime).TotalMilliseconds * TimeToX);
			
			float lastInterp = 1-normalizedDiff * interpY;
			prevPoint = new Vector2(x, Screen.height - y);

			// If the last stored point has scrolled before startTime, the segment is cut at x = 0,
			// matching what Recalculate does for the first visible point.
			if (firstConditionMeet && mIsMain && !first) {
				var ret = GameCommon.SegmenetVerticalIntersection(prevPoint.Value, pp, 0);
				if (ret != null) {
					prevPoint = ret;
				}
			}

			if (first) {
				mPoints.Add(point);
				Vector2 edgeStart = new Vector2(mDestination.xMin, pp.y);

				if (mIsMain) {
					AddLine(edgeStart, pp, mHalfLineThickness, interpolatedY, interpolatedY);
				}

				AddLine(edgeStart, pp, mHalfLineThickness, interpolatedY, interpolatedY);
				return;
			}

			// Stretches the current last quad to the new value, which lets the line follow
			// frequent updates without adding points.
			SetLastLine(prevPoint.Value, pp, mHalfLineThickness, lastInterp, interpolatedY);


			mLastIsSet = true;

			// For example, with 1 s density and updates every 0.3 s, three updates only reshape
			// the last quad and the fourth commits the point. The newly appended copy is then
			// reshaped by later updates.
			if (point.Time - lastPoint.Time > Parent.GraphDensity) {
				mPoints.Add(point);
				AddLine (prevPoint.Value, pp, mHalfLineThickness, lastInterp, interpolatedY);
				mLastIsSet = false;
			}


			
		}
	}
}
