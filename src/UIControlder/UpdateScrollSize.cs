/*
 * Resizes a container's RectTransform to fit its active children, using the spacing and cell size
 * of a grid, vertical or horizontal layout group on the same object. Each method works out one
 * axis from a child count and a cell or child size, then writes only that axis of sizeDelta and
 * leaves the other unchanged.
 */
using System;
using Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace UIControlder
{
    public class UpdateScrollSize : MonoBehaviour
    {
        private GridLayoutGroup _gridLayout;
        private RectTransform _containerRectTransform;
        private VerticalLayoutGroup verticalLayoutGroup;
        private HorizontalLayoutGroup horizontalLayoutGroup;
        
        void Awake()
        {
            _gridLayout = GetComponent<GridLayoutGroup>();
            // Cached here; the vertical and horizontal layout groups are fetched lazily by the
            // methods that need them.
            _containerRectTransform = transform.rectTransform();
        }

        [ContextMenu("Update Size Horizontal Layout")]
        public void UpdateSizeHorizontalLayout(bool isPlus1 = false)
        {
            if (_containerRectTransform == null)
            {
                _containerRectTransform =  transform.rectTransform();
            }
            if(_gridLayout == null)
            {
                _gridLayout = GetComponent<GridLayoutGroup>();
            }
            
            float spacing = _gridLayout.spacing.x;
            float cellSizeWidth = _gridLayout.cellSize.x;

            // Get childrent Count
            int childCount = _containerRectTransform.ActiveChildCount() + (isPlus1 ? 1 : 0);
            
            
            // Get line count
            bool isPlusOffset = spacing > 0;        // Add 1 childrent -> Width plus or minus
            // Without a fixed row count, every active child is its own column in one row. Width
            // counts columns + 1 gaps when spacing is positive, else columns - 1: 4 columns of 100
            // with spacing 10 gives 400 + 5 × 10 = 450.
            int columnCount = childCount;

            if (_gridLayout.constraint == GridLayoutGroup.Constraint.FixedRowCount)  //Fix line count -> Calculate column count
            {
                // For example, 7 children in 2 fixed rows gives ceil(7 / 2) = 4 columns.
                columnCount = (int)Math.Ceiling((float)childCount / _gridLayout.constraintCount);
            }

            // Calculate width
            float width = cellSizeWidth * columnCount + (columnCount + (isPlusOffset ? 1 : -1)) * spacing;
            
            // Set width
            _containerRectTransform.sizeDelta = new Vector2(width, _containerRectTransform.sizeDelta.y);
        }
        
        
        
        public void UpdateContentSizeOfGrid(bool isVertical)
        {
            if(_gridLayout == null)
            {
                _gridLayout = GetComponent<GridLayoutGroup>();
            }
            float spacing = isVertical ? _gridLayout.spacing.y : _gridLayout.spacing.x;
            float cellSize = isVertical ? _gridLayout.cellSize.y : _gridLayout.cellSize.x;

            // Relies on Awake having cached _containerRectTransform; unlike the other methods,
            // this one does not fetch it here.
            int childrentCount = _containerRectTransform.ActiveChildCount();
            // Uses constraintCount for the line count whatever the constraint mode, with one
            // spacing per line: 7 children, constraintCount 3, cell 100 and spacing 10 give 3
            // lines and 330.
            int lineCount = (int)Math.Ceiling((float)childrentCount / _gridLayout.constraintCount);
            float size = (cellSize + spacing) * lineCount ;
            
            // Set size
            _containerRectTransform.sizeDelta = new Vector2( isVertical? _containerRectTransform.sizeDelta.x: size, isVertical ? size : _containerRectTransform.sizeDelta.y);
        }
        
        [ContextMenu("Update Size Vertical Layout")]
        public void UpdateSizeVerticalLayout(bool plusLine = true, bool ignoreSpacing = false)
        {
            if (_gridLayout == null)
            {
                _gridLayout = GetComponent<GridLayoutGroup>();
            }

            float spacing = ignoreSpacing ? 0 : _gridLayout.spacing.y;
            float cellSizeHeight = _gridLayout.cellSize.y;

            // Get childrent Count
            int childrentCount = transform.ActiveChildCount();

            // plusLine, true by default, adds one extra row: 5 children with constraintCount 2
            // give 3 + 1 = 4 lines, so cell 80 and spacing 10 give 360.
            int lineCount = (int)Math.Ceiling((float)childrentCount / _gridLayout.constraintCount) + (plusLine ? 1 : 0);

            float height =  (cellSizeHeight + spacing) * lineCount;
            if (_containerRectTransform == null)
            {
                _containerRectTransform = transform.rectTransform();
            }

            _containerRectTransform.sizeDelta = new Vector2(_containerRectTransform.sizeDelta.x, height);
        }

        public void UpdateVerticleLayout(bool ignoreSpacing = false)
        {
            if (verticalLayoutGroup == null)
            {
                verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();
            }

            float size = 0;
            if (transform.childCount > 0)
            {
                // Every child is taken to be as tall as the first, which is read even if inactive;
                // with no children the height becomes 0.
                size = transform.GetChild(0).rectTransform().rect.height;
            }
            float spacing = ignoreSpacing ? 0 : verticalLayoutGroup.spacing;
            int childrentCount = verticalLayoutGroup.transform.ActiveChildCount();
            
            // For example, a first child 50 high, spacing 5 and 4 active children give 220.
            float height =  (size + spacing) * childrentCount;
            if (_containerRectTransform == null)
            {
                _containerRectTransform = transform.rectTransform();
            }
            _containerRectTransform.sizeDelta = new Vector2(_containerRectTransform.sizeDelta.x, height);
        }
        
        public void UpdateVerticalSizeBaseonChild()
        {
            // Needs at least one child and a cached _containerRectTransform, since neither is
            // checked here.
            float height =  transform.GetChild(0).rectTransform().rect.height;
            _containerRectTransform.sizeDelta = new Vector2(_containerRectTransform.sizeDelta.x, height);
        }

        public void UpdateHorizontalLayout()
        {
            if (horizontalLayoutGroup == null)
            {
                horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();
            }

            // Reads the first child's width, so at least one child must exist.
            float size = horizontalLayoutGroup.transform.GetChild(0).rectTransform().rect.width;
            float spacing = horizontalLayoutGroup.spacing;
            int childrentCount = horizontalLayoutGroup.transform.ActiveChildCount();
            
            // Spacing counts as an absolute value, so spacing -10 with 60-wide children and 3
            // active children gives (60 + 10) × 3 = 210.
            float width =  (size + Mathf.Abs(spacing)) * childrentCount;
            if (_containerRectTransform == null)
            {
                _containerRectTransform = transform.rectTransform();
            }
            _containerRectTransform.sizeDelta = new Vector2(width, _containerRectTransform.sizeDelta.y);
        }
    }
}
