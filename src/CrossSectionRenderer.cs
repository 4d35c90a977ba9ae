/*
 * Cuts the attached mesh with the world plane z = crossSectionDepth and draws the cut as a filled,
 * outlined shape using immediate-mode GL calls. Update decides when to rebuild. generateLines
 * intersects each world-space triangle with the plane and passes each cut segment to AddLine,
 * which snaps the endpoints to a grid and drops zero-length segments. sortLines then chains and
 * orients LinesArray, and Triangulate.ProcessMulti ear-clips each chain into crossSectionPoints.
 * OnRenderObject reads both lists, and Start must have built the two materials before any drawing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class CrossSectionRenderer : MonoBehaviour {

	/// <summary>
	/// A segment whose endpoints are public and mutable; sortLines reverses segments in place by
	/// swapping PointA and PointB.
	/// </summary>
	public class Line
	{
		public Vector3 PointA;
		public Vector3 PointB;
		public Line(Vector3 a, Vector3 b)
		{
			PointA = a; PointB = b;
		}
		
		public override string ToString()
		{
			return "(" + PointA.x.ToString("F2") + ", " + PointA.y.ToString("F2") + ") -> (" + PointB.x.ToString("F2") + ", " + PointB.y.ToString("F2") + ")";
		}
		
		/// <summary>
		/// Uses Unity's Vector3 equality, which allows a tiny tolerance, so shared endpoints match
		/// only because AddLine snapped both copies to the same 0.01 grid.
		/// </summary>
		public bool connectedTo(Line l)
		{
			if(this.PointA == l.PointA || this.PointA == l.PointB || this.PointB == l.PointA || this.PointB == l.PointB)
				return true;
			
			else
				return false;
		}
		
		/// <summary>
		/// Rise over run; a vertical segment returns 1e+09 instead of dividing by zero.
		/// </summary>
		public float slope()
		{
			if(PointA.x == PointB.x)
				return 1e+09f;
			
			else
				return ( (PointB.y - PointA.y) / (PointB.x - PointA.x) );
		}
		
		/// <summary>
		/// Equals and GetHashCode keep reference identity, so collections that use them treat two
		/// Lines with equal endpoints as different, unlike ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals (obj);
		}
		
		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
		
		/// <summary>
		/// Direction does not matter: (a,b) == (b,a) is true.
		/// </summary>
		public static bool operator == (Line lA, Line lB)
		{
			if(lA.PointA == lB.PointA && lA.PointB == lB.PointB)
				return true;
			
			if(lA.PointA == lB.PointB && lA.PointB == lB.PointA)
				return true;
			
			return false;
		}
		
		public static bool operator != (Line lA, Line lB)
		{
			return !(lA == lB);
		}
	}

	/// <summary>
	/// Static, so every renderer cuts at the same depth; Update rebuilds when this differs from
	/// oldDepth.
	/// </summary>
	public static float crossSectionDepth = 17.5f;
	public Color LineColor;
	
	float oldDepth;

	private Shader LineShader;

	private Material LineMaterial;

	private Material LineMaterialDark;

	/// <summary>
	/// Gives halfLine = 5/128, about 0.039 world units, in OnRenderObject.
	/// </summary>
	static int lineWidth = 5;

	/// <summary>
	/// Toggled on every frame that wants a rebuild; with 100 or more segments, only frames where it
	/// is true rebuild, halving the work.
	/// </summary>
	private bool flipper;

	/// <summary>
	/// Cut segments in world x and y, with z equal to the depth at the time they were built.
	/// </summary>
	private List<Line> LinesArray = new List<Line>();

	/// <summary>
	/// Flat triangle list: each three consecutive points form one filled triangle.
	/// </summary>
	private List<Vector2> crossSectionPoints = new List<Vector2>();

	void Start () {
		renderer.material.SetColor("_Color", LineColor);
		
		// The colour is baked into the shader source at Start, so later changes to LineColor do
		// not reach these materials. The dark copy uses 60% of each channel. The numbers are
		// written with a dot whatever the system's locale, as the shader source needs.
		LineMaterial = new Material("Shader \"LineMaterial\"{ SubShader { Pass { Color ("
		                            + LineColor.r.ToString(CultureInfo.InvariantCulture) + ","
		                            + LineColor.g.ToString(CultureInfo.InvariantCulture) + ","
		                            + LineColor.b.ToString(CultureInfo.InvariantCulture) + ",1) Blend SrcAlpha OneMinusSrcAlpha ZWrite Off Cull Off Fog { Mode Off } } } }");
		LineMaterial.color = LineColor;
		
		
		LineMaterialDark = new Material("Shader \"LineMaterial\"{ SubShader { Pass { Color ("
		                                + (LineColor.r * .6f).ToString(CultureInfo.InvariantCulture) + ","
		                                + (LineColor.g * .6f).ToString(CultureInfo.InvariantCulture) + ","
		                                + (LineColor.b * .6f).ToString(CultureInfo.InvariantCulture) + ",1) Blend SrcAlpha OneMinusSrcAlpha ZWrite Off Cull Off Fog { Mode Off } } } }");
		
		LineColor.a = 1;//reset this to 1 for the future
		
		renderer.material.color = LineColor;
	}

	/// <summary>
	/// The plane's point is taken from crossSectionDepth, so only Pn.normal is used. Example with
	/// normal (0,0,1): A.z = 15, B.z = 20, depth 17.5 gives D = 5, N = 2.5, sI = 0.5, which is the
	/// midpoint. A miss returns (100,100,0), and generateLines tests for that value.
	/// </summary>
	Vector3 intersect3D_SegmentPlane( Line S, Plane Pn )
	{
		Vector3    u = S.PointB - S.PointA;
		Vector3   w = S.PointA - new Vector3(0,0,crossSectionDepth);
		
		float     D = Vector3.Dot(Pn.normal, u);
		float     N = -Vector3.Dot(Pn.normal, w);
		
		if (D==0) {           // segment is parallel to plane
			return new Vector3(100,100);
		}
		// they are not parallel
		// compute intersect param
		float sI = N / D;
		if (sI < 0 || sI > 1) {       // no intersection
			return new Vector3(100,100);
		}
		return S.PointA + sI * (u);    // compute segment intersect point
	}

	/// <summary>
	/// Floors to two decimals: 1.237 becomes 1.23 and -1.231 becomes -1.24, since floor(-123.1) is
	/// -124.
	/// </summary>
	public float round(float input)
	{
		return .01f*(float)Math.Floor(input*100f);
	}

	public void AddLine(Line newLine, bool skipRecursion)
	{
		bool flip = false;

		// Snapping makes the same plane crossing, computed from two neighbouring triangles, give
		// equal endpoints, which connectedTo and the sorting rely on.
		newLine.PointA = new Vector3(round(newLine.PointA.x), round(newLine.PointA.y), round(newLine.PointA.z));
		newLine.PointB = new Vector3(round(newLine.PointB.x), round(newLine.PointB.y), round(newLine.PointB.z));

		if( newLine.PointA == newLine.PointB)
			return;

		if(!flip)
			LinesArray.Add(newLine);
	}

	public void generateLines()
	{

		MeshFilter mf = GetComponent<MeshFilter>();

		Mesh mesh = mf.sharedMesh;

		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;

		Plane cuttingPlane = new Plane(new Vector3(0,0,1), new Vector3(0,0,crossSectionDepth));

		LinesArray.Clear();

		for (int i = 0; i < triangles.Length / 3; i++)
		{
			int index = i * 3;

			

			// Skips triangles with all three vertices strictly on one side. A vertex lying exactly
			// on the plane has distance 0, so its triangle is still processed.
			if((cuttingPlane.GetDistanceToPoint(gameObject.transform.TransformPoint(vertices[triangles[index]])) > 0 
			    && cuttingPlane.GetDistanceToPoint(gameObject.transform.TransformPoint(vertices[triangles[index+1]])) > 0 
			    && cuttingPlane.GetDistanceToPoint(gameObject.transform.TransformPoint(vertices[triangles[index+2]])) > 0 )
			   ||
			   (cuttingPlane.GetDistanceToPoint(gameObject.transform.TransformPoint(vertices[triangles[index]])) < 0 
			 && cuttingPlane.GetDistanceToPoint(gameObject.transform.TransformPoint(vertices[triangles[index+1]])) < 0 
			 && cuttingPlane.GetDistanceToPoint(gameObject.transform.TransformPoint(vertices[triangles[index+2]])) < 0 ))
				{
					continue;
				}


			Vector3 int1 = intersect3D_SegmentPlane(new Line(gameObject.transform.TransformPoint(vertices[triangles[index]]), 
			                                                 gameObject.transform.TransformPoint(vertices[triangles[index+1]])), cuttingPlane);
			Vector3 int2 = intersect3D_SegmentPlane(new Line(gameObject.transform.TransformPoint(vertices[triangles[index+1]]), 
			                                                 gameObject.transform.TransformPoint(vertices[triangles[index+2]])), cuttingPlane);
			Vector3 int3 = intersect3D_SegmentPlane(new Line(gameObject.transform.TransformPoint(vertices[triangles[index+2]]), 
			                                                 gameObject.transform.TransformPoint(vertices[triangles[index]])), cuttingPlane);

			// Keeps the two edges that hit. Example: vertex depths 15, 20 and 16 with the cut at
			// 17.5 mean that edges 0-1 and 1-2 cross while edge 2-0 misses, so int3 holds the
			// no-hit value and int1-int2 is added.
			if(int3 == new Vector3(100,100))
			{
				AddLine(new Line(int1, int2), false);
			}
			
			else if (int2 == new Vector3(100,100))
			{
				AddLine(new Line(int1, int3), false);
			}
			
			else
			{
				AddLine(new Line(int2, int3), false);
			}
		}
	}


	/// <summary>
	/// The first pass chains segments: when segment i does not touch segment i+1, it searches
	/// backwards from the end for one that touches i and moves it to i+1. The second pass orients
	/// each chain so that one segment's end meets the next one's start.
	/// </summary>
	public void sortLines()
	{

		for(int i = 0; i < LinesArray.Count - 2; i ++)
		{

			if(!(LinesArray[ i ].connectedTo(LinesArray[ i + 1 ])))
			{

				for(int j = LinesArray.Count - 1; j > i; j --)
				{

						if(LinesArray[ j ].connectedTo(LinesArray[ i ]))
						{

							Line temp = LinesArray[ j ];
							LinesArray.RemoveAt( j );
							LinesArray.Insert( i + 1, temp );
							break;
						}
				}
			}
		}

		bool shouldFlip = true;

		for(int i = 0; i < LinesArray.Count; i ++)
		{

			// One segment is skipped, which also avoids an integer modulo by Count - 1 = 0.
			if(LinesArray.Count == 1)
				continue;

			// At the start of a chain, the direction is chosen from whether this segment's PointA
			// meets the next segment's PointB. Indices wrap modulo Count - 1, so the last i maps
			// back to 0.
			if(i == 0 || !LinesArray[ (i - 1) % (LinesArray.Count - 1) ].connectedTo(LinesArray[ i % (LinesArray.Count - 1) ]))
			{

				if(LinesArray[ i % (LinesArray.Count - 1) ].PointA == LinesArray[ (i + 1) % (LinesArray.Count - 1) ].PointB)
					shouldFlip = false;
				else
					shouldFlip = true;
			}

			// Not flipping means walking forward: the current segment is reversed when its end
			// does not meet the next one's start; otherwise the next segment is reversed instead.
			if(!shouldFlip)
			{

				if(LinesArray[ i % (LinesArray.Count - 1) ].PointB != LinesArray[ (i + 1) % (LinesArray.Count - 1) ].PointA)
				{

					Vector3 temp = new Vector3(LinesArray[i % (LinesArray.Count - 1)].PointA.x, 
					                           LinesArray[i % (LinesArray.Count - 1)].PointA.y, 
					                           LinesArray[i % (LinesArray.Count - 1)].PointA.z);

				   LinesArray[ i % (LinesArray.Count - 1) ].PointA = LinesArray[ i % (LinesArray.Count - 1) ].PointB;
				   LinesArray[ i % (LinesArray.Count - 1) ].PointB = temp;
				}
			}

			else
			{

				if(LinesArray[ i % (LinesArray.Count - 1) ].PointA != LinesArray[ (i + 1) % (LinesArray.Count - 1) ].PointB)
				{

					Vector3 temp = new Vector3(LinesArray[(i + 1) % (LinesArray.Count - 1)].PointA.x, 
					                           LinesArray[(i + 1) % (LinesArray.Count - 1)].PointA.y, 
					                           LinesArray[(i + 1) % (LinesArray.Count - 1)].PointA.z);
					
					LinesArray[ (i + 1) % (LinesArray.Count - 1) ].PointA = LinesArray[ (i + 1) % (LinesArray.Count - 1) ].PointB;
					LinesArray[ (i + 1) % (LinesArray.Count - 1) ].PointB = temp;
				}
			}
		}
	}


	/// <summary>
	/// The order matters, since ProcessMulti finds the separate outlines from the adjacency that
	/// sortLines builds.
	/// </summary>
	public void UpdateLines()
	{
		generateLines();

		sortLines();

		crossSectionPoints.Clear();



		Triangulate.ProcessMulti(LinesArray, ref crossSectionPoints);
	}

	void Update()
	{
		// Both objects are looked up by name on every frame, and "Main Camera" must carry a
		// CameraUpdate component.
		float distance = Vector3.Distance(transform.position, GameObject.Find("Character").transform.position);



		if(distance < 18.5f || !GameObject.Find("Main Camera").gameObject.GetComponent<CameraUpdate>().FollowPlayer)
		{

			// Rebuilds when nothing is cached, when the depth has changed, or while the rigidbody
			// moves faster than 0.05.
			if(LinesArray.Count == 0 || crossSectionDepth != oldDepth || (rigidbody != null && rigidbody.velocity.magnitude > .05f))
			{
				flipper = !flipper;

				if(flipper || LinesArray.Count < 100)
				{
					UpdateLines();

					oldDepth = crossSectionDepth;
				}
			}
		}
		
		else
		{
			// Far from the character while the camera follows, the cache is emptied, so
			// OnRenderObject draws nothing.
			LinesArray.Clear();
		}
		
	}

	void OnRenderObject()
	{
		if(LinesArray.Count == 0 || !renderer.enabled)
			return;

		// The small z offsets below (0.0003 for the fill, 0.0002 and 0.0001 for the outlines) keep
		// the three layers at distinct depths.
		float halfLine = lineWidth/128f;

		LineMaterialDark.SetPass(0);

		if(crossSectionPoints != null)
		{
			
			GL.Begin(GL.TRIANGLES);
			
			for(int i = 0; i < crossSectionPoints.Count / 3; i ++)
			{
				
				GL.Vertex(new Vector3(crossSectionPoints[i*3].x, crossSectionPoints[i*3 + 0].y, crossSectionDepth + .0003f));
				
				GL.Vertex(new Vector3(crossSectionPoints[i*3 + 1].x, crossSectionPoints[i*3 + 1].y, crossSectionDepth + .0003f));
				
				GL.Vertex(new Vector3(crossSectionPoints[i*3 + 2].x, crossSectionPoints[i*3 + 2].y, crossSectionDepth + .0003f));
				
			}
			
			GL.End();
		}


		GL.Begin(GL.QUADS);


		foreach (Line line in LinesArray)
		{


			// towardsNormal is perpendicular to the segment and awayNormal runs along it, so each
			// quad is 2·halfLine wide, about 0.078, and extends 0.5·halfLine past both ends to
			// cover joints.
			Vector3 towardsNormal = new Vector3(line.PointB.y - line.PointA.y, line.PointA.x - line.PointB.x, 0).normalized*halfLine;

			Vector3 awayNormal = new Vector3(line.PointB.x - line.PointA.x, line.PointB.y - line.PointA.y, 0).normalized * halfLine * .5f;


			GL.Vertex( new Vector3(line.PointA.x - towardsNormal.x - awayNormal.x, line.PointA.y - towardsNormal.y - awayNormal.y, crossSectionDepth + .0002f));
			GL.Vertex( new Vector3(line.PointA.x + towardsNormal.x - awayNormal.x, line.PointA.y + towardsNormal.y - awayNormal.y, crossSectionDepth + .0002f));
			
			
			GL.Vertex( new Vector3(line.PointB.x + towardsNormal.x + awayNormal.x, line.PointB.y + towardsNormal.y + awayNormal.y, crossSectionDepth + .0002f));
			GL.Vertex( new Vector3(line.PointB.x - towardsNormal.x + awayNormal.x, line.PointB.y - towardsNormal.y + awayNormal.y, crossSectionDepth + .0002f));

		}
		
		GL.End();
		
		
		LineMaterial.SetPass(0);
		
	
		GL.Begin(GL.QUADS);
		
		foreach (Line line in LinesArray)
		{

			// The coloured pass is half as wide, about 0.039, with 0.25·halfLine of extension, so
			// a dark border stays visible around it.
			Vector3 towardsNormal = new Vector3(line.PointB.y - line.PointA.y, line.PointA.x - line.PointB.x, 0).normalized * halfLine * .5f;
			Vector3 awayNormal = new Vector3(line.PointB.x - line.PointA.x, line.PointB.y - line.PointA.y, 0).normalized * halfLine * .25f;
			
			GL.Vertex( new Vector3(line.PointA.x - towardsNormal.x - awayNormal.x, line.PointA.y - towardsNormal.y - awayNormal.y, crossSectionDepth + .0001f));
			GL.Vertex( new Vector3(line.PointA.x + towardsNormal.x - awayNormal.x, line.PointA.y + towardsNormal.y - awayNormal.y, crossSectionDepth + .0001f));
			
			
			GL.Vertex( new Vector3(line.PointB.x + towardsNormal.x + awayNormal.x, line.PointB.y + towardsNormal.y + awayNormal.y, crossSectionDepth + .0001f));
			GL.Vertex( new Vector3(line.PointB.x - towardsNormal.x + awayNormal.x, line.PointB.y - towardsNormal.y + awayNormal.y, crossSectionDepth + .0001f));
			
			
			
		}
		
		GL.End();
	}

	/// <summary>
	/// Ear-clipping triangulation of simple polygons given as ordered 2D point lists.
	/// </summary>
	class Triangulate
	{


		/// <summary>
		/// Flattens endpoints to Vector2, dropping z, and removes repeats with Distinct, keeping
		/// first occurrences; for a chained run this yields the polygon's vertices in walking
		/// order.
		/// </summary>
		private static List<Vector2> decomposeList(List<Line> thisList)
		{

			List<Vector2> returnList = new List<Vector2>();

			for(int i = 0; i < thisList.Count; i ++)
			{
				returnList.Add(thisList[i].PointA);
				returnList.Add(thisList[i].PointB);

			}

			returnList = returnList.Distinct().ToList();

			return returnList;

		}

		/// <summary>
		/// Splits the sorted segments where neighbours do not touch and triangulates each run
		/// separately. Example: with segments 0–5 and a break after 3, the first call gets
		/// GetRange(0, 3), which is segments 0–2. Triangles are appended to result, and the method
		/// returns true in every case.
		/// </summary>
		public static bool ProcessMulti(List<Line> contour, ref List<Vector2> result)
		{
			List<Line> tempLineList = new List<Line>();
			
			int lastCutoff = 0;
			
			for(int i = 0; i < contour.Count - 1; i ++)
			{
				
				if(!(contour[ i ].connectedTo(contour[ i + 1 ])))
				{

					tempLineList = contour.GetRange(lastCutoff, i - lastCutoff);

					Process(decomposeList(tempLineList), ref result);
					
					lastCutoff = i + 1;
				}
			}
			
			if(lastCutoff == 0)
			{
				Process(decomposeList(contour), ref result);
			}
			
			else
			{
				tempLineList = contour.GetRange(lastCutoff, contour.Count - lastCutoff - 1);
				
				Process(decomposeList(tempLineList), ref result);
			}
			
			return true;
		}

		static bool Process(List<Vector2> contour, ref List<Vector2> result)
		{

			/* allocate and initialize list of Vertices in polygon */

			int n = contour.Count;
			// Fewer than three distinct points cannot form a triangle, so nothing is added.
			if(n < 3){
				return false;
			}

			// V maps working positions to contour indices, reversed when needed so that Area is
			// positive and the walk is counter-clockwise.
			int[] V = new int[n];

			/* we want a counter-clockwise polygon in V */

			if(0.0f < Area(contour))
				for(int v=0; v<n; v++) V[v] = v;
			else
				for(int v=0; v<n; v++) V[v] = (n-1)-v;

			int nv = n;

			/*  remove nv-2 Vertices, creating 1 triangle every time */
			int count = 2*nv;   /* error detection */
			int lastSnip = 0;
			
			// Each pass tests one corner. If 2·nv tries in a row find no ear, the method returns
			// false, and triangles already added stay in result.
			for(int v=nv-1; nv>2; )
			{
				/* if we loop, it is probably a non-simple polygon */
				if(0 >= (count--))
				{
					//** Triangulate: ERROR - probable bad polygon!
					return false;
				}


				// Takes three consecutive working positions, wrapping to 0 past nv, with vert1 as
				// the candidate ear tip.
				var vert0 = v;
				if (nv <= vert0) vert0 = 0; 
				v = vert0+1;
				if (nv <= v) v = 0;     
				int vert1 = v; //next 

				v = vert1+1;
				if (nv <= v) v = 0;     //wrap 
				int vert2 = v; //previous 

				v = vert1;
				
				if(Snip(contour,vert0,vert1,vert2,nv,V))
				{       
					/* true names of the vertices */
					int a = V[vert0];
					int b = V[vert1]; 
					int c = V[vert2];

					result.Add (contour[a]);
					result.Add (contour[b]);
					result.Add (contour[c]);

					lastSnip ++;
					
					/* remove v from list */
					int s, t;
					// Removes the ear tip by shifting the later entries of V down one place, then
					// shrinks nv.
					for(s=vert1, t=vert1+1; t<nv; s++, t++) V[s] = V[t]; nv--;
					/* reset error detection counter */
					count = 2*nv;
				}
			}
			
			return true;
		}

		
		/// <summary>
		/// Shoelace formula; positive for counter-clockwise order with y up. Example: (0,0), (1,0),
		/// (1,1), (0,1) gives 1.
		/// </summary>
		public static float Area(List<Vector2> contour)
		{
			int n = contour.Count;
			float A=0.0f;
			int p,q;
			for(p=n-1, q=0; q<n; p=q++)
			{
				A+= contour[p].x*contour[q].y - contour[q].x*contour[p].y;
			}
			return A*0.5f;
		}
		
		/*
     InsideTriangle decides if a point P is Inside of the triangle
     defined by A, B, C.
  */
		public static bool InsideTriangle( float Ax, float Ay,
		                                  float Bx, float By,
		                                  float Cx, float Cy,
		                                  float Px, float Py)
		{
			float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
			float cCROSSap, bCROSScp, aCROSSbp;

			ax = Cx - Bx;  ay = Cy - By;
			bx = Ax - Cx;  by = Ay - Cy;
			cx = Bx - Ax;  cy = By - Ay;
			apx= Px - Ax;  apy= Py - Ay;
			bpx= Px - Bx;  bpy= Py - By;
			cpx= Px - Cx;  cpy= Py - Cy;

			// Each cross product gives the side of one edge that P lies on. All three at zero or
			// above means inside a counter-clockwise triangle, with points on an edge counted as
			// inside.
			aCROSSbp = ax*bpy - ay*bpx;
			cCROSSap = cx*apy - cy*apx;
			bCROSScp = bx*cpy - by*cpx;
			return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
		}
		
		static bool Snip(List<Vector2> contour, int u, int v, int w, int n, int[] V)
		{
			int p;
			float Ax, Ay, Bx, By, Cx, Cy, Px, Py;
			
			Ax = contour[V[u]].x;  
			Ay = contour[V[u]].y;
			
			Bx = contour[V[v]].x;
			By = contour[V[v]].y;
			
			Cx = contour[V[w]].x;  
			Cy = contour[V[w]].y;

			// A corner whose cross product is below 1e-9, whether reflex, collinear or clockwise,
			// is not an ear.
			if(0.000000001f > ((Bx - Ax) * (Cy - Ay)) - ((By - Ay) * (Cx - Ax))) return false;

			for(p=0;p<n;p++)
			{
				// Any other remaining vertex inside the candidate triangle blocks the clip.
				if( (p==u) || (p==v) || (p==w) ) continue;
				Px = contour[V[p]].x;
				Py = contour[V[p]].y;
				if (InsideTriangle(Ax,Ay,Bx,By,Cx,Cy,Px,Py)) return false;
			}
			return true;
		}
	}
}
