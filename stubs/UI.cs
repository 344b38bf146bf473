// Stand-in for Unity's UI: texts, images, buttons with their click events, canvas groups, and the
// base of the game's two loop scroll rects (LoopScrollRect), an outside library that no registry
// serves: it makes cells from the scene's cell template for the items in view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	public abstract class UnityEventBase {
		internal abstract UnityEventBase Copy ();
	}

	public class UnityEvent<TAction> : UnityEventBase where TAction : Delegate {
		protected List<TAction> listeners = new List<TAction> ();

		public void AddListener (TAction call) {
			listeners.Add (call);
		}

		public void RemoveAllListeners () {
			listeners.Clear ();
		}

		internal override UnityEventBase Copy () {
			UnityEvent<TAction> copy = (UnityEvent<TAction>)MemberwiseClone ();
			copy.listeners = listeners.ToList ();
			return copy;
		}
	}

	public class UnityEvent : UnityEvent<UnityAction> {
		public void Invoke () {
			listeners.ToList ().ForEach (l => l ());
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic {
		public string text = string.Empty;
		public int fontSize = 14;
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class RawImage : Graphic {
		public Texture2D texture;
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent : UnityEvent {
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
	}

	public class GridLayoutGroup : Behaviour {
		public enum Constraint {
			Flexible,
			FixedColumnCount,
			FixedRowCount
		}

		public Constraint constraint;
		public Vector2 cellSize;
	}

	public static class LayoutUtility {
		public static float GetPreferredWidth (RectTransform rect) {
			return rect.sizeDelta.x;
		}

		public static float GetPreferredHeight (RectTransform rect) {
			return rect.sizeDelta.y;
		}
	}

	/// <summary>
	/// Cells for items itemTypeStart..itemTypeEnd-1 of totalCount sit under content, made from
	/// cellTemplate and told their item by SendMessage("ScrollCellIndex", i). The view is viewSize
	/// large; position is how far the content has moved along the scroll, from the first cell
	/// shown. Every frame the subclass's UpdateItems adds and removes cells at both ends.
	/// </summary>
	public abstract class LoopScrollRect : MonoBehaviour {
		public GameObject cellTemplate;
		public RectTransform content;
		public Vector2 viewSize = new Vector2 (1000, 1000);
		public float contentSpacing;
		public int totalCount;
		protected GridLayoutGroup m_GridLayout;
		protected int directionSign;
		protected float threshold;
		protected int itemTypeStart;
		protected int itemTypeEnd;
		float position;

		protected virtual void Awake () {
			m_GridLayout = content.GetComponent<GridLayoutGroup> ();
		}

		protected abstract float GetSize (RectTransform item);

		protected abstract float GetDimension (Vector2 vector);

		protected abstract Vector2 GetVector (float value);

		protected abstract bool UpdateItems (Bounds viewBounds, Bounds contentBounds);

		public void RefillCells () {
			foreach (Transform cell in content.children.ToList ()) {
				Destroy (cell.gameObject);
			}
			itemTypeStart = itemTypeEnd = 0;
			position = 0;
			Fill ();
		}

		/// <summary>
		/// Tells the shown cells their items again; cells past a smaller count go, and the next
		/// frame adds the cells that a larger count needs.
		/// </summary>
		public void RefreshCells () {
			while (itemTypeEnd > totalCount && content.childCount > 0) {
				DeleteItemAtEnd ();
			}
			itemTypeEnd = Math.Min (itemTypeEnd, totalCount);
			itemTypeStart = Math.Min (itemTypeStart, itemTypeEnd);
			for (int i = 0; i < content.childCount; i++) {
				content.GetChild (i).SendMessage ("ScrollCellIndex", itemTypeStart + i);
			}
		}

		/// <summary>
		/// A drag: moves the content by amount along the scroll, forward when positive.
		/// </summary>
		public void ScrollBy (float amount) {
			position += amount;
			Fill ();
			float length = Length ();
			position = Math.Max (itemTypeEnd == totalCount ? Math.Min (position, length - GetDimension (viewSize)) : position, 0);
			Fill ();
		}

		void Update () {
			Fill ();
		}

		void Fill () {
			for (int i = 0; i < 1000 && gameObject.activeInHierarchy; i++) {
				float start = -directionSign * position;
				if (!UpdateItems (Span (0, directionSign * GetDimension (viewSize)), Span (start, start + directionSign * Length ()))) {
					break;
				}
			}
		}

		float Length () {
			return content.children.Sum (c => GetSize ((RectTransform)c));
		}

		Bounds Span (float a, float b) {
			float low = Math.Min (a, b), high = Math.Max (a, b);
			return directionSign < 0 ? new Bounds (new Vector3 (0, low, 0), new Vector3 (0, high, 0)) : new Bounds (new Vector3 (low, 0, 0), new Vector3 (high, 0, 0));
		}

		RectTransform NewItem (int index) {
			GameObject cell = Instantiate (cellTemplate, content);
			cell.name = cellTemplate.name + index;
			cell.SendMessage ("ScrollCellIndex", index);
			return (RectTransform)cell.transform;
		}

		protected float NewItemAtStart () {
			if (itemTypeStart <= 0) {
				return 0;
			}
			itemTypeStart--;
			RectTransform item = NewItem (itemTypeStart);
			item.SetAsFirstSibling ();
			float size = GetSize (item);
			position += size;
			return size;
		}

		protected float NewItemAtEnd () {
			if (itemTypeEnd >= totalCount) {
				return 0;
			}
			return GetSize (NewItem (itemTypeEnd++));
		}

		protected float DeleteItemAtStart () {
			if (content.childCount == 0) {
				return 0;
			}
			RectTransform item = (RectTransform)content.GetChild (0);
			float size = GetSize (item);
			Destroy (item.gameObject);
			itemTypeStart++;
			position -= size;
			return size;
		}

		protected float DeleteItemAtEnd () {
			if (content.childCount == 0) {
				return 0;
			}
			RectTransform item = (RectTransform)content.GetChild (content.childCount - 1);
			Destroy (item.gameObject);
			itemTypeEnd--;
			return GetSize (item);
		}
	}
}
