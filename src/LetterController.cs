/*
 * One grid cell of the puzzle: it holds a letter in its Text, its grid index, and flags that
 * GameController reads and sets. A tap goes to GameController.paintWord when the cell is not
 * painted and to removeLetter when it is. The colour methods update isPainted and isSelected, and
 * the animation methods play named clips on the cell's Animation.
 */
using UnityEngine;
using UnityEngine.UI;


public class LetterController : MonoBehaviour {

	public JsonReader jsonReader;
	public GameController gameController;
	public Animation _thisAnimation;
	public Image _thisImage;
	public Text _thisText;
	public RectTransform _thisRectTransform;
	public ParticleSystem starsController;
	public GameObject _thisObject;

	private int index;
	/// <summary>
	/// Only paintLetter sets isPainted and only unpaintLetter clears it; isPermanent chooses the
	/// permanent colour over the normal one.
	/// </summary>
	public bool isPainted;
	public bool isSelected;
	public bool isPermanent;

	public void SetIndex (int index) {
		this.index = index;
	}

	public int GetIndex () {
		return this.index;
	}

	public void SetText (string text) {
		_thisText.text = text;
	}

	public string GetText () {
		return _thisText.text;
	}

	public void pointerDown () {
		if (!this.isPainted) {
			gameController.paintWord (index);
		} else {
			gameController.removeLetter (this);
		}
	}

	public void paintLetter () {
		if (isPermanent) {
			_thisImage.color = new Color32 (160, 214, 3, 255);
		} else {
			_thisImage.color = new Color32 (0, 188, 212, 255);
		}
		isPainted = true;
	}

	public void alphaLetter () {
		_thisImage.color = new Color (1, 1, 1, 0.7f);
	}

	public void unpaintLetter () {
		_thisImage.color = Color.white;
		isPainted = false;
	}

	public void selectLetter () {
		BlockSelectedtAnimation();
		isSelected = true;
	}

	/// <summary>
	/// Sets the painted colour again but leaves isPainted as it was.
	/// </summary>
	public void unselectLetter () {
		if (isPermanent) {
			_thisImage.color = new Color32 (160, 214, 3, 255);
		} else {
			_thisImage.color = new Color32 (0, 188, 212, 255);
		}
		isSelected = false;
	}

	public void BlockEntryAnimation (bool isNormal) {
		if (isNormal) {
			_thisAnimation.Play ("BlockEntry");
		} else {
			_thisAnimation.Play ("BlockEntryAlt");
		}
	}

	public void BlockExitAnimation (bool isNormal) {
		if (isNormal) {
			_thisAnimation.Play ("BlockExit");
		} else {
			_thisAnimation.Play ("BlockExitAlt");
		}
	}

	public void BlockSelectedtAnimation () {
		_thisAnimation.Play ("BlockSelected");
	}

	public void BlockInputAnimation () {
		_thisAnimation.Play ("BlockInput");
	}

	/// <summary>
	/// The delay goes through Invoke, which lets GameController stagger the cells of a word.
	/// </summary>
	public void BlockCompleteAnimation (float delay) {
		Invoke ("StartCompleteAnimation", delay);
	}

	/// <summary>
	/// Stop does not rewind the clip, so scale is set back to 1 by hand.
	/// </summary>
	public void BlockStopAnimation () {
		_thisAnimation.Stop ();
		_thisRectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	private void startAnimStars () {
		starsController.Play ();
	}

	private void StartCompleteAnimation () {
		_thisAnimation.Play ("BlockComplete");
	}
}
