/*
 * A static table of timed action scripts stored as plain ints. The outer index picks a script, and
 * each script is a list of four-int rows. The named constants give both the action codes stored in
 * a row and the column positions used to read it. The class only supplies this data and runs no
 * logic of its own.
 */
using UnityEngine;

public class Scr : MonoBehaviour {
	/// <summary>
	/// Action codes stored in a row's ACT column. MOVE and the column index MOVE_ share the value 2
	/// but mean different things, so choose the constant by whether a code or a column is meant.
	/// </summary>
	public const int WAIT = 0;
	public const int MOVE = 2;
	public const int EFF2 = 3;
	public const int EFF1 = 4;
	public const int M_HIGH = 5;
	public const int M_LOW = 6;
	public const int M_ALL = 7;

	/// <summary>
	/// Column indices into each four-int row; for example, scr[s][r][FRAME] reads the frame of row
	/// r in script s.
	/// </summary>
	public const int ACT = 0;
	public const int FRAME = 1;
	public const int MOVE_ = 2;
	public const int TIME = 3;
	
	/// <summary>
	/// Every row holds four ints in ACT, FRAME, MOVE_, TIME order, so { MOVE, 28, 75, 3 } reads as
	/// action MOVE at frame 28 with move value 75 and time 3. EFF1, EFF2 and M_* rows all carry 0
	/// in the MOVE_ column, while MOVE rows hold signed values such as -10 or 90. M_HIGH, M_LOW and
	/// M_ALL rows always come first in their script, at frame 1. Rows are not kept in frame order:
	/// one script lists frame 27 before 19, another lists 11 before 6, and one has a MOVE and an
	/// EFF1 both at frame 21. A reader therefore cannot stop at the first row past the current
	/// frame.
	/// </summary>
	public static int[][][] scr =
		new int[][][] {
			new int[][] {
				new int[]{ EFF1,  4, 0, 9 },
				new int[]{ MOVE,  4, 6, 11 }
			},
			new int[][] {
				new int[]{ MOVE,  2, 4, 17 },
				new int[]{ EFF1,  7, 0, 9 }
			},
			new int[][] {
				new int[]{ M_HIGH,  1, 0, 27 },
				new int[]{ MOVE,  1, - 10, 10 },
				new int[]{ EFF1, 26, 0, 8 },
				new int[]{ MOVE, 28, 75, 3 }
			},
			new int[][] {
				new int[]{ MOVE,  1, 1, 34 },
				new int[]{ EFF1,  4, 0, 16 }
			},
			new int[][] {
				new int[]{ M_ALL,  1, 0, 7 },
				new int[]{ MOVE,  1, 1, 20 },
				new int[]{ EFF1,  2, 0, 5 },
				new int[]{ MOVE,  7, - 10, 5 },
				new int[]{ MOVE, 19, 35, 6 },
				new int[]{ EFF1, 27, 0, 17 }
			},
			new int[][] {
				new int[]{ MOVE,  1, 0, 0 }
			},
			new int[][] {
				new int[]{ MOVE,  1, 0, 0 }
			},
			new int[][] {
				new int[]{ MOVE,  4, 10, 11 },
				new int[]{ EFF1,  7, 0, 25 }
			},
			new int[][] {
				new int[]{ EFF1,  3, 0, 17 },
				new int[]{ EFF1, 25, 0, 13 },
				new int[]{ MOVE, 27, 20, 5 }
			},
			new int[][] {
				new int[]{ M_ALL,  1, 0, 20 },
				new int[]{ MOVE, 10, 20, 5 },
				new int[]{ EFF1, 10, 0, 25 }
			},
			new int[][] {
				new int[]{ MOVE,  3, 20, 5 }
			},
			new int[][] {
				new int[]{ MOVE,  3, 23, 4 }
			},
			new int[][] {
				new int[]{ EFF1,  9, 0, 19 },
				new int[]{ MOVE, 13, 20, 4 }
			},
			new int[][] {
				new int[]{ EFF1, 18, 0, 25 },
				new int[]{ MOVE, 23, 10, 30 }
			},
			new int[][] {
				new int[]{ M_ALL,  1, 0, 20 },
				new int[]{ EFF1, 15, 0, 7 },
				new int[]{ MOVE, 18, 22, 4 },
				new int[]{ EFF1, 35, 0, 7 },
				new int[]{ MOVE, 38, 22, 4 },
				new int[]{ EFF1, 55, 0, 7 },
				new int[]{ MOVE, 58, 22, 4 },
				new int[]{ EFF1, 75, 0, 7 },
				new int[]{ MOVE, 78, 22, 4 },
				new int[]{ EFF1, 106, 0, 7 },
				new int[]{ MOVE, 109, 25, 4 }
			},
			new int[][] {
				new int[]{ MOVE,  3, 10, 3 },
				new int[]{ EFF1,  4, 0, 5 }
			},
			new int[][] {
				new int[]{ MOVE,  3, 10, 3 },
				new int[]{ EFF2,  4, 0, 5 }
			},
			new int[][] {
				new int[]{ EFF1,  2, 0, 8 },
				new int[]{ MOVE,  3, 15, 4 },
				new int[]{ EFF2,  8, 0, 8 },
				new int[]{ MOVE, 10, 15, 4 },
				new int[]{ EFF1, 20, 0, 8 },
				new int[]{ MOVE, 25, 25, 4 }
			},
			new int[][] {
				new int[]{ MOVE,  3, - 18, 9 },
				new int[]{ MOVE, 21, 90, 3 },
				new int[]{ EFF1, 21, 0, 10 }
			},
			new int[][] {
				new int[]{ M_ALL,  1, 0, 15 },
				new int[]{ MOVE,  1, 10, 42 },
				new int[]{ EFF1,  1, 0, 50 },
				new int[]{ EFF2,  1, 0, 50 },
				new int[]{ MOVE, 46, - 6, 4 },
				new int[]{ EFF1, 70, 0, 10 },
				new int[]{ MOVE, 91, - 20, 15 },
				new int[]{ MOVE, 106, - 7, 8 }
			},
			new int[][] {
				new int[]{ MOVE,  3, 7, 5 },
				new int[]{ EFF1,  4, 0, 5 },
				new int[]{ MOVE,  9, 7, 5 },
				new int[]{ EFF2, 10, 0, 5 }
			},
			new int[][] {
				new int[]{ EFF2,  4, 0, 6 }
			},
			new int[][] {
				new int[]{ M_LOW,  1, 0, 13 },
				new int[]{ MOVE,  6, 40, 7 },
				new int[]{ EFF1,  8, 0, 10 },
				new int[]{ EFF2,  8, 0, 10 },
				new int[]{ MOVE, 28, - 25, 4 }
			},
			new int[][] {
				new int[]{ MOVE,  3, 15, 9 },
				new int[]{ EFF1,  4, 0, 8 },
				new int[]{ EFF2,  4, 0, 8 },
				new int[]{ MOVE, 27, - 28, 3 },
				new int[]{ EFF1, 19, 0, 8 },
				new int[]{ EFF2, 19, 0, 8 }
			},
			new int[][] {
				new int[]{ M_ALL,  1, 0, 10 },
				new int[]{ MOVE,  3, 10, 57 },
				new int[]{ EFF1,  3, 0, 57 },
				new int[]{ EFF2,  3, 0, 57 },
				new int[]{ MOVE, 86, 15, 15 }
			},
			new int[][] {
				new int[]{ MOVE,  2, 5, 5 },
				new int[]{ EFF1,  3, 0, 4 },
				new int[]{ EFF2,  7, 0, 5 }
			},
			new int[][] {
				new int[]{ MOVE,  2, 5, 5 },
				new int[]{ EFF1,  3, 0, 5 }
			},
			new int[][] {
				new int[]{ MOVE,  2, - 18, 9 },
				new int[]{ MOVE, 11, 85, 4 },
				new int[]{ EFF1,  6, 0, 7 }
			},
			new int[][] {
				new int[]{ M_HIGH,  1, 0, 30 },
				new int[]{ MOVE,  5, 10, 18 },
				new int[]{ MOVE, 22, 15, 4 },
				new int[]{ EFF1, 22, 0, 8 }
			},
			new int[][] {
				new int[]{ M_ALL,  1, 0, 35 },
				new int[]{ MOVE, 32, 20, 30 },
				new int[]{ EFF1, 34, 0, 30 },
				new int[]{ EFF2, 34, 0, 30 },
				new int[]{ EFF1, 97, 0, 10 },
				new int[]{ MOVE, 115, - 25, 4 }
			}
		};
}
