/*
 * Draws each wall as a dense line of points on an 800 × 800 grid centred on the origin, then fills
 * outward from the centre cell. Reaching any edge cell means the walls leave a way out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a maze's walls on a grid of 0.1 units and floods it from the centre.
/// </summary>
static class Flood {
	const int Size = 800;
	const float Cell = 0.1f;

	public static bool ReachesOutside(IEnumerable<GameObject> walls) {
		var blocked = new bool[Size, Size];
		foreach (var wall in walls) {
			float angle = wall.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
			var half = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * (wall.transform.localScale.x / 2);
			Vector3 from = wall.transform.localPosition - half;
			// Four samples per cell: a wall 2 units long gives 81 steps, so 82 points about 0.025
			// apart, and no cell along it is skipped.
			int steps = (int)(wall.transform.localScale.x / Cell * 4) + 1;
			for (int i = 0; i <= steps; ++i) {
				Vector3 point = from + half * (2f * i / steps);
				blocked[Index(point.x), Index(point.y)] = true;
			}
		}
		var open = new Stack<(int, int)>();
		open.Push((Index(0), Index(0)));
		while (open.Count > 0) {
			var (x, y) = open.Pop();
			// Edges are checked before the blocked test, so a filled cell's neighbours never fall
			// outside the array.
			if (x == 0 || y == 0 || x == Size - 1 || y == Size - 1) {
				return true;
			}
			if (blocked[x, y]) {
				continue;
			}
			blocked[x, y] = true;
			open.Push((x + 1, y));
			open.Push((x - 1, y));
			open.Push((x, y + 1));
			open.Push((x, y - 1));
		}
		return false;
	}

	static int Index(float coordinate) {
		return (int)(coordinate / Cell + Size / 2);
	}
}
