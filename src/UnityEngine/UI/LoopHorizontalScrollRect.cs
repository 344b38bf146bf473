using UnityEngine;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
	[DisallowMultipleComponent]
	public class LoopHorizontalScrollRect : LoopScrollRect
	{
		protected override float GetSize(RectTransform item)
		{
			// Spacing is counted with each item. A grid's cell width takes precedence over the
			// preferred width.
			float size = contentSpacing;
			if (m_GridLayout != null)
				size += m_GridLayout.cellSize.x;
			else
				size += LayoutUtility.GetPreferredWidth(item);
			return size;
		}

		protected override float GetDimension(Vector2 vector)
		{
			return vector.x;
		}

		protected override Vector2 GetVector(float value)
		{
			return new Vector2(-value, 0);
		}

		protected override void Awake()
		{
			base.Awake();

			directionSign = +1;
			// If there is a gridlayout, flexibleWidth has to be enabled and the constraint needs to be fix row
			// to support first frame initializing when the scroll rect is static
			var grid = content.GetComponent<GridLayoutGroup>();
			// Any constraint other than FixedRowCount is only logged, and the component keeps
			// running.
			if (grid != null && grid.constraint != GridLayoutGroup.Constraint.FixedRowCount)
			{
				Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
			}
		}

		/// <summary>
		/// threshold prevents thrashing. An item is removed only once the view is more than
		/// threshold inside that edge. Adding an item raises threshold to 1.1 times its size; for
		/// example, an item 200 wide gives 220, so a just-added item is not dropped right away.
		/// </summary>
		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool changed = false;
			if (viewBounds.max.x > contentBounds.max.x)
			{
				// Add content to end
				float size = NewItemAtEnd();
				if (size > 0)
				{
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					changed = true;
				}
			}
			else if (viewBounds.max.x < contentBounds.max.x - threshold)
			{
				// remove content from end
				float size = DeleteItemAtEnd();
				if (size > 0)
				{
					changed = true;
				}
			}
			
			if (viewBounds.min.x < contentBounds.min.x)
			{
				// Add content to front
				float size = NewItemAtStart();
				if (size > 0)
				{
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					changed = true;
				}
			}
			else if (viewBounds.min.x > contentBounds.min.x + threshold)
			{
				// Remove content from front
				float size = DeleteItemAtStart();
				if (size > 0)
				{
					changed = true;
				}
			}
			// Returns true when an item was added or removed at either end.
			return changed;
		}
	}

}
