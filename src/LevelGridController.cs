/*
 * Builds the level-select grid at start: it creates one LevelItem per level, numbered from 1,
 * under this GridLayoutGroup. Each item is marked locked, unlocked or completed from LevelManager
 * data. The grid is then resized so that four columns fill the parent's width. Cell height scales
 * to keep the prefab cell's aspect ratio, and this rect becomes tall enough for every row.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGridController : MonoBehaviour
{
	GridLayoutGroup gridLayoutGroup;
    // Use this for initialization
    void Start()
    {
        GameObject item = Resources.Load<GameObject>("Prefabs/LevelItem");
        gridLayoutGroup = GetComponent<GridLayoutGroup>();
        int totalLevel = LevelManager.GetTotalLevel();
        int openLevel = LevelManager.GetUnlockedLevel();
        var completedLevelSet = LevelManager.GetCompletedLevelSet();
        for (int i = 1; i <= totalLevel; ++i)
        {
            Vector3 pos = new Vector3(0, 0, 0);
            GameObject bg = GameObject.Instantiate(item, pos, Quaternion.identity);
            bg.transform.SetParent(transform);
            LevelItem levelItem = bg.GetComponent<LevelItem>();
            levelItem.SetLevel(i);
            levelItem.SetFromScene("LevelChoose");
            if (i <= openLevel)
            {
                levelItem.SetLocked(false);
            }
            else if (Debug.isDebugBuild)
            {
                levelItem.SetLocked(false);
            }
            else
            {
                levelItem.SetLocked(true);
            }

            levelItem.SetCompleted(completedLevelSet.Contains(i));

			// SetParent keeps world scale by default, so local scale is reset to one to keep items
			// from inheriting a canvas scale factor.
			levelItem.GetComponent<RectTransform>().localScale = Vector3.one;
        }

		RectTransform parentRect = transform.parent.gameObject.GetComponent<RectTransform>();
		float width = parentRect.rect.width;

		RectTransform rect = this.gameObject.GetComponent<RectTransform>();
		float columns = 4f;
		// Dividing by the float 4 keeps the fraction before rounding up: 10 levels give 2.5 and so
		// 3 rows, where integer division would give 2.
		int rows = Mathf.CeilToInt(totalLevel/columns);
		float cellWidth = gridLayoutGroup.cellSize.x;
		float cellHeight = gridLayoutGroup.cellSize.y;
		float cellRatio = cellHeight / cellWidth;
		float spacingX = gridLayoutGroup.spacing.x;
		float spacingY = gridLayoutGroup.spacing.y;
		float paddingLeft = gridLayoutGroup.padding.left;
		float paddingRight = gridLayoutGroup.padding.right;
		float paddingTop = gridLayoutGroup.padding.top;
		float paddingBottom = gridLayoutGroup.padding.bottom;
		float cellWidthNew = (width - paddingLeft - paddingRight - spacingX * (columns - 1)) / columns;
		// For example, width 1000, left and right padding 20 each and spacing 10 give
		// (1000-40-30)/4 = 232.5. That floors to 232, and with a height/width ratio of 1.2 the
		// cell height is 278.4.
		float cellHeightNew = Mathf.FloorToInt(cellWidthNew) * cellRatio;
		// The height is all rows of cells plus the gaps between rows plus the top and bottom
		// padding, so the rect fits the whole grid.
		float height = cellHeightNew * rows + spacingY * (rows - 1) + paddingTop + paddingBottom;
		rect.sizeDelta = new Vector2(width, height);

		// The unfloored width is written back so four cells and their spacing exactly span the
		// parent width.
		gridLayoutGroup.cellSize = new Vector2(cellWidthNew, cellHeightNew);

		Debug.Log("rect:" + rect.rect);
		Debug.Log("constraintCount:" + gridLayoutGroup.cellSize);
		Debug.Log("padding:" + gridLayoutGroup.padding);
		Debug.Log("spacing:" + gridLayoutGroup.spacing);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
