/*
 * Shows one of five grade markers for a part's slash or blunt defence value. setPartsData picks
 * def_slash when isSlashGrade is set, otherwise def_blunt. checkDefGrades then turns on exactly
 * one of the objects A to E by testing the value against ascending thresholds.
 */
using UnityEngine;

public class BluntSlashDef : MonoBehaviour {

	/// <summary>
	/// These are exclusive upper bounds, tested in ascending order. A value below 90 is grade A,
	/// and any value of 120 or more falls through to grade E.
	/// </summary>
	public const int GRADE_A = 90;
	public const int GRADE_B = 100;
	public const int GRADE_C = 110;
	public const int GRADE_D = 120;
	
	private AbstractPartsData partsData;
	
	public GameObject gradeAObject;
	public GameObject gradeBObject;
	public GameObject gradeCObject;
	public GameObject gradeDObject;
	public GameObject gradeEObject;
	
	public bool isSlashGrade = true;
	
	public void setPartsData( AbstractPartsData partsData ){
		this.partsData = partsData;
		
		if( isSlashGrade ){
			checkDefGrades( partsData.def_slash );
		}else{
			checkDefGrades( partsData.def_blunt );
		}
	}
	
	/// <summary>
	/// Every branch sets all five objects, so the grade shown earlier is hidden. For example, def
	/// 95 fails def &lt; 90 but passes def &lt; 100, so only gradeBObject ends up active.
	/// </summary>
	private void checkDefGrades( int def ){
		if( def < GRADE_A ){
			gradeAObject.SetActiveRecursively(true);
			gradeBObject.SetActiveRecursively(false);
			gradeCObject.SetActiveRecursively(false);
			gradeDObject.SetActiveRecursively(false);
			gradeEObject.SetActiveRecursively(false);
		}else if( def < GRADE_B ){
			gradeAObject.SetActiveRecursively(false);
			gradeBObject.SetActiveRecursively(true);
			gradeCObject.SetActiveRecursively(false);
			gradeDObject.SetActiveRecursively(false);
			gradeEObject.SetActiveRecursively(false);
		}else if( def < GRADE_C ){
			gradeAObject.SetActiveRecursively(false);
			gradeBObject.SetActiveRecursively(false);
			gradeCObject.SetActiveRecursively(true);
			gradeDObject.SetActiveRecursively(false);
			gradeEObject.SetActiveRecursively(false);
		}else if( def < GRADE_D ){
			gradeAObject.SetActiveRecursively(false);
			gradeBObject.SetActiveRecursively(false);
			gradeCObject.SetActiveRecursively(false);
			gradeDObject.SetActiveRecursively(true);
			gradeEObject.SetActiveRecursively(false);
		}else{
			gradeAObject.SetActiveRecursively(false);
			gradeBObject.SetActiveRecursively(false);
			gradeCObject.SetActiveRecursively(false);
			gradeDObject.SetActiveRecursively(false);
			gradeEObject.SetActiveRecursively(true);
		}
		
	}
	
}
