// Attack ("art") table of the fighters, read by PlayerManager.
//
// Row = attr + str * 2 + 5 * weapon type: per weapon type (sword, bigsword, hammer, club,
// twinsword, glove) high-light, middle-light, high-strong, middle-strong, special.
// Column 0 is the number of hits, then 10 columns per hit:
//   DMG     damage % of the weapon's atk (< 100: light hit effect and sound, else strong)
//   GRD     guard gauge damage % of the weapon's atk
//   AT      height hit: up / low (also the rival's HitEffectPoint index)
//   FRAME   frames until the hit
//   REST    frames after the hit until the next hit or the end (at least 1)
//   GSTUN   guard stun of a guarded hit
//   STUN    hit stun (under 15 a short flinch, DOWN knocks down)
//   CSTUN   hit stun when the rival was caught winding up an attack
//   REACH   reach * 10; the first hit's reach is also where the attacker stops walking in
//   TYPE    slash / blunt / depend
// Hit frames follow the swings and lunges of the same row in Scr.scr; in a multi-hit art
// each hit's stun outlasts the wait for the next hit.
public class ArtData
{
	// height (index into PlayerManager.HitEffectPoint)
	public const int up = 0;
	public const int low = 1;

	// damage type
	public const int slash = 0;
	public const int blunt = 1;
	public const int depend = 2;	// the weapon's attribute decides

	// stun that knocks the rival down
	private const int DOWN = 999;

	private const int HIT_SIZE = 10;

	public static readonly int[,] Art = Build(new int[][][] {
		//            DMG  GRD  AT   FRAME REST GSTUN STUN CSTUN REACH TYPE
		// sword: quick, a slow high cut that knocks down a rival caught winding up
		new int[][] {
			new int[] {  70,  40, up,    7,   9,   8,  12,  16,  25, slash },
		},
		new int[][] {
			new int[] {  75,  40, low,   9,   9,   8,  12,  16,  25, slash },
		},
		new int[][] {
			new int[] { 150, 100, up,   31,  14,  16,  22, DOWN, 30, slash },
		},
		new int[][] {
			new int[] { 130,  90, low,  12,  14,  14,  18,  32,  25, slash },
		},
		new int[][] {
			new int[] { 100,  60, up,    5,  10,   6,  28,  28,  25, slash },
			new int[] { 100,  60, low,  14,   6,   6,  16,  16,  30, slash },
			new int[] { 160, 100, up,    5,  16,  10, DOWN, DOWN, 30, slash },
		},
		// bigsword: long reach, slow and heavy, slash or blunt by the weapon
		new int[][] {
			new int[] {  75,  50, up,    8,  11,  10,  13,  18,  30, depend },
		},
		new int[][] {
			new int[] {  80,  50, low,   9,  11,  10,  13,  18,  30, depend },
		},
		new int[][] {
			new int[] { 170, 120, up,   16,  18,  18,  24, DOWN, 30, depend },
		},
		new int[][] {
			new int[] {  90,  60, low,  10,   8,  12,  20,  24,  30, depend },
			new int[] { 140,  90, low,  11,  16,  16,  22,  36,  32, depend },
		},
		new int[][] {
			new int[] { 100,  70, up,   13,   4,   8,  14,  14,  30, depend },
			new int[] { 100,  70, low,   4,   5,   8,  14,  14,  30, depend },
			new int[] { 150, 120, up,    4,  20,  12, DOWN, DOWN, 32, depend },
		},
		// hammer: slow, hard on the guard
		new int[][] {
			new int[] {  75,  50, up,    8,  11,  10,  13,  18,  27, blunt },
		},
		new int[][] {
			new int[] {  75,  50, low,   8,  11,  10,  13,  18,  27, blunt },
		},
		new int[][] {
			new int[] { 160, 130, up,   17,  16,  18,  26, DOWN, 25, blunt },
		},
		new int[][] {
			new int[] { 150, 120, low,  21,  15,  18,  24,  40,  25, blunt },
		},
		new int[][] {
			new int[] {  60,  60, up,   19,  10,  10,  24,  24,  25, blunt },
			new int[] {  60,  60, low,  10,  10,  10,  24,  24,  28, blunt },
			new int[] {  60,  60, up,   10,  10,  10,  24,  24,  28, blunt },
			new int[] {  70,  60, low,  10,  21,  10,  34,  34,  28, blunt },
			new int[] { 130, 120, up,   10,  20,  14, DOWN, DOWN, 30, blunt },
		},
		// club: short, a three-swing high strong and a flurry
		new int[][] {
			new int[] {  60,  40, up,    7,   9,   8,  11,  15,  22, blunt },
		},
		new int[][] {
			new int[] {  60,  40, low,   7,   9,   8,  11,  15,  22, blunt },
		},
		new int[][] {
			new int[] {  35,  30, up,    9,   3,   6,  13,  16,  25, blunt },
			new int[] {  35,  30, low,   3,   4,   6,  13,  16,  25, blunt },
			new int[] { 100,  70, up,    8,  14,  14,  20, DOWN, 28, blunt },
		},
		new int[][] {
			new int[] { 140,  90, low,  24,  14,  16,  22,  36,  25, blunt },
		},
		new int[][] {
			new int[] {  45,  40, up,    8,   4,   6,  12,  12,  25, blunt },
			new int[] {  45,  40, low,   4,   4,   6,  12,  12,  25, blunt },
			new int[] {  45,  40, up,    4,   4,   6,  12,  12,  25, blunt },
			new int[] {  45,  40, low,   4,   4,   6,  12,  12,  25, blunt },
			new int[] {  60,  50, up,    4,  28,   8,  36,  36,  25, blunt },
			new int[] { 140, 120, up,    4,  40,  14, DOWN, DOWN, 36, blunt },
		},
		// twinsword: short reach, two blades, many light cuts
		new int[][] {
			new int[] {  40,  25, up,    6,   3,   5,  10,  14,  22, slash },
			new int[] {  45,  25, up,    3,   9,   6,  11,  15,  22, slash },
		},
		new int[][] {
			new int[] {  60,  35, low,   7,   8,   7,  11,  15,  22, slash },
		},
		new int[][] {
			new int[] { 150, 100, up,   12,  16,  16,  22, DOWN, 35, slash },
		},
		new int[][] {
			new int[] {  70,  50, low,   7,   6,   8,  16,  18,  22, slash },
			new int[] { 110,  70, low,   7,  16,  14,  20,  36,  25, slash },
		},
		new int[][] {
			new int[] {  50,  30, up,    8,   5,   6,  14,  14,  22, slash },
			new int[] {  50,  30, low,   5,   5,   6,  14,  14,  22, slash },
			new int[] {  50,  30, up,    5,   5,   6,  14,  14,  22, slash },
			new int[] {  50,  30, low,   5,   5,   6,  14,  14,  22, slash },
			new int[] {  50,  30, up,    5,  37,   6,  46,  46,  22, slash },
			new int[] { 160, 120, up,    5,  20,  14, DOWN, DOWN, 30, slash },
		},
		// glove: shortest reach, a one-two and a rush
		new int[][] {
			new int[] {  35,  25, up,    6,   2,   5,   9,  12,  20, blunt },
			new int[] {  40,  25, up,    2,   8,   6,  11,  14,  20, blunt },
		},
		new int[][] {
			new int[] {  60,  35, low,   6,   8,   7,  11,  15,  20, blunt },
		},
		new int[][] {
			new int[] { 160, 110, up,   15,  16,  16,  22, DOWN, 25, blunt },
		},
		new int[][] {
			new int[] { 170, 120, low,  25,  14,  18,  24,  40,  20, blunt },
		},
		new int[][] {
			new int[] {  50,  30, up,   36,   2,   6,  10,  10,  20, blunt },
			new int[] {  50,  30, low,   4,   2,   6,  10,  10,  22, blunt },
			new int[] {  50,  30, up,    4,   2,   6,  10,  10,  22, blunt },
			new int[] {  50,  30, low,   4,   2,   6,  10,  10,  22, blunt },
			new int[] {  50,  30, up,    4,  36,   6,  44,  44,  22, blunt },
			new int[] { 160, 120, up,    4,  20,  14, DOWN, DOWN, 30, blunt },
		},
	});

	// packs the rows into the [row, 1 + 10 * hits] table PlayerManager indexes
	private static int[,] Build(int[][][] arts)
	{
		int maxHit = 0;
		for (int i = 0; i < arts.Length; i++) {
			if (arts[i].Length > maxHit) {
				maxHit = arts[i].Length;
			}
		}
		int[,] table = new int[arts.Length, 1 + HIT_SIZE * maxHit];
		for (int i = 0; i < arts.Length; i++) {
			table[i, 0] = arts[i].Length;
			for (int h = 0; h < arts[i].Length; h++) {
				for (int j = 0; j < HIT_SIZE; j++) {
					table[i, 1 + HIT_SIZE * h + j] = arts[i][h][j];
				}
			}
		}
		return table;
	}
}
