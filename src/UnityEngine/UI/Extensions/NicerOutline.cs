/*
 * Draws a text outline by stacking eight offset copies of a graphic's mesh under the original.
 * ModifyMesh scales effectDistance to the best-fit font size, then calls ApplyShadow for each
 * direction. Every call turns the current block of vertices into a tinted shadow and appends an
 * untouched copy, which the next call processes.
 */
namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
	public class NicerOutline : BaseMeshEffect
	{
		[SerializeField] private Color m_EffectColor = new Color(0f,0f,0f,0.5f);
		[SerializeField] private Vector2 m_EffectDistance = new Vector2(1f,-1f);
		[SerializeField] private bool m_UseGraphicAlpha = true;

		public Color effectColor
		{
			get { return m_EffectColor; }
			set
			{
				m_EffectColor = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public Vector2 effectDistance
		{
			get {return m_EffectDistance;}
			set 
			{
				// Each axis is clamped to -600..600; an unchanged value then returns without
				// dirtying the vertices.
				if (value.x > 600)
					value.x = 600;
				if (value.x < -600)
					value.x = -600;
				
				if (value.y > 600)
					value.y = 600;
				if (value.y < -600)
					value.y = -600;
				
				if (m_EffectDistance == value)
					return;
				
				m_EffectDistance = value;
				
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public bool useGraphicAlpha
		{
			get { return m_UseGraphicAlpha; }
			set
			{
				m_UseGraphicAlpha = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		protected void ApplyShadowZeroAlloc(System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			UIVertex vt;
			
			// Doubling capacity covers the up to Count vertices appended below, so the list isn't
			// reallocated mid-loop.
			var neededCpacity = verts.Count * 2;
			if (verts.Capacity < neededCpacity)
				verts.Capacity = neededCpacity;
			
			for (int i = start; i < end; ++i)
			{
				vt = verts[i];
				verts.Add(vt);
				
				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				var newColor = color;
				if (m_UseGraphicAlpha)
					newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
				vt.color = newColor;
				verts[i] = vt;
			}
		}
		
		protected void ApplyShadow(System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			var neededCpacity = verts.Count * 2;
			if (verts.Capacity < neededCpacity)
				verts.Capacity = neededCpacity;
			
			ApplyShadowZeroAlloc(verts, color, start, end, x, y);
		}
		
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;
			
			var verts = new System.Collections.Generic.List<UIVertex>();
			vh.GetUIVertexStream(verts);
			
			var text = GetComponent<Text>();
			var scale = 1f;
			if (text && text.resizeTextForBestFit)
			{
				// With a max size of 40 and 20 used, scale is 20/39, about 0.51, shrinking the
				// offset to match.
				scale = text.cachedTextGenerator.fontSizeUsedForBestFit / (float)(text.resizeTextMaxSize - 1); //because "Text.resizeTextMaxSize" returns 40, but actual max is 39
			}
			var x = effectDistance.x * scale;
			var y = effectDistance.y * scale;
			
			int start = 0;
			int end = verts.Count;
			// With N source vertices the list ends at 9N: eight shadow blocks in direction order,
			// then the original last so it is drawn on top; one quad's 6 vertices become 54.
			ApplyShadow(verts, effectColor, start, verts.Count, x, y);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, -y);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, y);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, 0);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, y);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);
			
			// Replaces the mesh with the expanded triangle list.
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);		
		}
	}
}
