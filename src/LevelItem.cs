/*
 * Configures one level button in the level-select grid. The level number and source scene go to
 * the button's BtnLevelScene component, and the lock state swaps the clickable button for a
 * background with a lock icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Archery;

public class LevelItem : MonoBehaviour
{
	public Button buttonLevel;
	public Image bg;
	public Image imageComplete;
	public Image imageLock;

	public void SetLocked(bool isLocked)
	{
		Utils.SetActive(buttonLevel, !isLocked);
		Utils.SetActive(bg, isLocked);
		Utils.SetActive(imageLock,isLocked);
	}

	public void SetCompleted(bool completed)
	{
		Utils.SetActive(imageComplete,completed);
	}

	public void SetLevel(int level)
    {
        buttonLevel.GetComponent<BtnLevelScene>().SetLevel(level);
        Utils.setButtonText(buttonLevel, level.ToString());
	}

    public void SetFromScene(string fromScene)
    {
        buttonLevel.GetComponent<BtnLevelScene>().SetFromScene(fromScene);
    }
}
