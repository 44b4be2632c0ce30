using System.Collections.Generic;

namespace UnityEngine.UI.Extensions 
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]
	public class NicerOutline : BaseVertexEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);

		[SerializeField]
		private bool m_UseGraphicAlpha = true;
		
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
			get { return m_EffectDistance;}
			set
			{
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

		#if UNITY_EDITOR
		protected override void OnValidate()
		{
			effectDistance = m_EffectDistance;
			base.OnValidate();
		}
		#endif

		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			UIVertex vt;
			var neededCapacity = verts.Count * 2;
			if (verts.Capacity < neededCapacity)
				verts.Capacity = neededCapacity;
			
			for (int i = start; i < end; ++i)
			{
				vt = verts[i];
				verts.Add(vt);
				
			    Vector3 v = vt.position;
			    v.x += x;
			    v.y += y;
			    vt.position = v;
			    Color32 newColor = color;
			    if( m_UseGraphicAlpha )
			        newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
			    vt.color = newColor;
				verts[i] = vt; 
			}
		}
		
		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			Text text = GetComponent<Text>();
			float scaleFactor = 1;
			if (text && text.resizeTextForBestFit)
			{
				scaleFactor = ((float)text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize-1));
			}
			float finalDistanceX = effectDistance.x*scaleFactor;
			float finalDistanceY = effectDistance.y*scaleFactor;
			
			int start = 0;
			int end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,finalDistanceX, finalDistanceY);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,finalDistanceX, -finalDistanceY);
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,-finalDistanceX, finalDistanceY);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,-finalDistanceX, -finalDistanceY);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,finalDistanceX, 0);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,-finalDistanceX, 0);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,0, finalDistanceY);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start,verts.Count,0, -finalDistanceY);
		}
	}
}
