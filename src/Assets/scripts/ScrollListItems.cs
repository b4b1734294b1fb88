/*
 * Shows the collection state of four part slots. Each setter stores its parts data and refreshes
 * the matching button, and updatePartsButton re-applies all four from the stored data.
 */
using UnityEngine;

public class ScrollListItems : MonoBehaviour {

	/// <summary>
	/// Values returned by getCollectStatus; any other value, such as 0, shows the locked button.
	/// </summary>
	private const int PART_COLLECT_STATUS_NEW = 1;
	private const int PART_COLLECT_STATUS_OPEN = 2;
	private const int PART_COLLECT_STATUS_EQUIPPED = 3;

	public PartsButtonParent headPartsButton;
	public PartsButtonParent bodyPartsButton;
	public PartsButtonParent armPartsButton;
	public PartsButtonParent legPartsButton;

	private AbstractPartsData headPartsData;
	private AbstractPartsData bodyPartsData;
	private AbstractPartsData armPartsData;
	private AbstractPartsData legPartsData;
	
	public void setHeadParts (AbstractPartsData partsData) {
		this.headPartsData = partsData;
		setPartsButton(headPartsButton, headPartsData);
	}

	public void setBodyParts (AbstractPartsData partsData) {
		this.bodyPartsData = partsData;
		setPartsButton(bodyPartsButton, bodyPartsData);
	}
	
	public void setArmParts (AbstractPartsData partsData) {
		this.armPartsData = partsData;
		setPartsButton(armPartsButton, armPartsData);
	}
	
	public void setLegParts (AbstractPartsData partsData) {
		this.legPartsData = partsData;
		setPartsButton(legPartsButton, legPartsData);
	}

	/// <summary>
	/// Hands the data to the button, then activates exactly one of its four states by status; for
	/// example, 3 activates the equipped button.
	/// </summary>
	private void setPartsButton (PartsButtonParent partsButton, AbstractPartsData partsData) {
		partsButton.setPartsData(partsData);
		int status = partsData.getCollectStatus();
		switch (status) {
		case PART_COLLECT_STATUS_NEW:
			partsButton.activateNewButton();
			break;
		case PART_COLLECT_STATUS_EQUIPPED:
			partsButton.activateEquippedButton();
			break;
		case PART_COLLECT_STATUS_OPEN:
			partsButton.activateOpenButton();
			break;
		default:
			partsButton.activateLockedButton();
			break;
		}
	}

	/// <summary>
	/// Re-reads each stored data's current status. All four setters must have run first, because a
	/// slot that was never set passes null data.
	/// </summary>
	public void updatePartsButton () {
		setPartsButton(headPartsButton, headPartsData);
		setPartsButton(bodyPartsButton, bodyPartsData);
		setPartsButton(armPartsButton, armPartsData);
		setPartsButton(legPartsButton, legPartsData);
	}
}
