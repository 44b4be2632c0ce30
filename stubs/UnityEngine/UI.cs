// A plain stand-in for the Unity engine, which these machines lack: UI texts, vertex effects and pointer events.
// Nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public void SetVerticesDirty() { }
	}

	public class TextGenerator
	{
		public int fontSizeUsedForBestFit;
	}

	public class Text : Graphic
	{
		public string text = "";
		public bool resizeTextForBestFit;
		public int resizeTextMaxSize = 40;
		public TextGenerator cachedTextGenerator = new TextGenerator();
	}

	public abstract class BaseVertexEffect : MonoBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
		public bool IsActive() { return isActiveAndEnabled; }
		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
