/*
 * Vertical LoopScrollRect: item size is the spacing plus the grid cell height, or the item's
 * preferred height when there is no grid, and positions use the y axis only.
 */
using UnityEngine;

namespace UnityEngine.UI {
	[AddComponentMenu(menuName: "UI/Loop Vertical Scroll Rect", order: 51)]
	[DisallowMultipleComponent]
	public class LoopVerticalScrollRect : LoopScrollRect {

		protected override float GetSize (RectTransform item) {
			float size = contentSpacing;
			if (m_GridLayout != null) {
				size += m_GridLayout.cellSize.y;
			} else {
				size += LayoutUtility.GetPreferredHeight (item);
			}
			return size;
		}

		protected override float GetDimension (Vector2 vector) {
			return vector.y;
		}

		protected override Vector2 GetVector (float value) {
			return new Vector2 (0, value);
		}

		protected override void Awake () {
			base.Awake ();
			directionSign = -1;
			GridLayoutGroup layout = content.GetComponent<GridLayoutGroup> ();
			// Grid content must use FixedColumnCount; any other constraint is only logged.
			if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount) {
				Debug.LogError ("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
			}
		}

		/// <summary>
		/// Adds an item at an edge once the viewport comes within 1 unit of the content edge, and
		/// deletes one only when the content extends past the viewport by more than threshold.
		/// Threshold rises to 1.1 times the largest added item (an 80-unit item gives 88), so an
		/// item just added is not deleted at once.
		/// </summary>
		protected override bool UpdateItems (Bounds viewBounds, Bounds contentBounds) {
			bool changed = false;
			if (viewBounds.min.y < contentBounds.min.y + 1) {
				float size = NewItemAtEnd ();
				if (size > 0) {
					if (threshold < size) {
						threshold = size * 1.1f;
					}
					changed = true;
				}
			} else if (viewBounds.min.y > contentBounds.min.y + threshold) {
				float size = DeleteItemAtEnd ();
				if (size > 0) {
					changed = true;
				}
			}
			
			if (viewBounds.max.y > contentBounds.max.y - 1) {
				float size = NewItemAtStart ();
				if (size > 0) {
					if (threshold < size) {
						threshold = size * 1.1f;
					}
					changed = true;
				}
			} else if (viewBounds.max.y < contentBounds.max.y - threshold) {
				float size = DeleteItemAtStart ();
				if (size > 0) {
					changed = true;
				}
			}
			return changed;
		}


	}
}
