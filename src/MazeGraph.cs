/*
 * Builds random mazes on four layouts: concentric rings, a square grid, a triangle of triangles
 * and a hexagon of hexagons. Each builder returns the walls to draw as a list of BuildCommand.
 * Each generator numbers its cells as graph vertices, with vertex 0 for the centre region and the
 * last vertex for the area outside the board, and fills an adjacency matrix. The shared randomised
 * dfs then walks from a start vertex to the outside vertex, and the walk is retried until vertex 0
 * lies far enough from the exit. The edges of the accepted path become open passages and every
 * other cell boundary becomes a wall, with shouldCleanRedundant dropping most walls that touch no
 * path cell. The player cohort shifts the required path length before any of this.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

/// <summary>
/// Holds no fields; every Generate method builds its own matrices and lists, so calls do not affect
/// each other.
/// </summary>
public class MazeGraph {

    //layers - how many layers of cells from the centre 
    //anglesCount - the new Lines from the centre
    //shouldCleanRedundant - if we want to remove blocks that do not block
    //minDist = minimum distance between start and finish (number of blocks)
    public List<BuildCommand> GenerateBasic(int layers, int anglesCnt, bool shouldCleanRedundant, int minDist, bool isDeadEndPresent) {
        //DEAD END LOGIC

        if (isDeadEndPresent) {
            if(anglesCnt < 9) {
                anglesCnt = 9;
            }
            if(layers < 4) {
                layers = 4;
            }
        }


        // Cohorts named "easier" lower minDist by 5 but never below 1: 12 becomes 7, and 3 becomes
        // 1. Each comparison calls GetPlayerCohort again.
        if(VoodooSauce.GetPlayerCohort() == "Square level 3, easier" 
            || VoodooSauce.GetPlayerCohort() == "Square level 5, easier" 
            || VoodooSauce.GetPlayerCohort() == "Square level 7, easier" 
            || VoodooSauce.GetPlayerCohort() == "Square level 11, easier") {
            minDist = Mathf.Max(minDist - 5, 1);
        }
        if (VoodooSauce.GetPlayerCohort() == "Square level 3, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 5, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 7, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 11, harder") {
            // Cohorts named "harder" add 5 here; GenerateSquare and GenerateTriangle add 10.
            minDist += 5;
        }

        // Caps the target at four fewer than the cell count: 9 angles and 4 layers give 36 cells,
        // so minDist is at most 32.
        if(minDist > anglesCnt * layers - 4) { //not strictly needed bit saves time in edge cases
            minDist = anglesCnt * layers - 4;
        }
        
        // Vertex 0 is the centre, vertices 1 to anglesCnt*layers are the ring cells from the
        // inside out, and the last vertex is the outside. With 9 angles and 4 layers there are 38
        // vertices and the outside is vertex 37.
        int numberOfVertices = 2 + anglesCnt * layers;
        int[,] mat = new int[numberOfVertices, numberOfVertices];
        // The diagonal is set to 1, but dfs marks a vertex used before scanning its row, so no
        // vertex ever steps to itself.
        for (int i = 0; i < numberOfVertices; i++) {
            for (int j = 0; j < numberOfVertices; j++) {
                if(i == j)
                    mat[i, j] = 1;
                else
                    mat[i, j] = 0;
            }
        }

        if(isDeadEndPresent) {
            // The centre opens into two first-ring cells: cell 2 or 3, and cell anglesCnt-1 or
            // anglesCnt, because Random.Range excludes its upper bound. With 9 angles they are
            // fixed at cells 1 and 9, which are neighbours across the ring's wrap.
            int connection = UnityEngine.Random.Range(2, 4);
            if(anglesCnt == 9) {
                connection = 1;
            }
            int connection2 = UnityEngine.Random.Range(anglesCnt-1, anglesCnt + 1);
            if(anglesCnt == 9) {
                connection2 = anglesCnt;
            }
            mat[0, connection] = 1;
            mat[connection, 0] = 1;
            mat[0, connection2] = 1;
            mat[connection2, 0] = 1;
        } else {
            // Without dead ends the centre opens only into cell 1, the first-ring cell at angle 0.
            mat[0, 1] = 1;
            mat[1, 0] = 1;
        }



        // Links each outermost-ring cell to the outside in one direction only. dfs returns on
        // reaching the outside vertex without scanning its row, so the reverse entry is not
        // needed. For 9 angles and 4 layers these are cells 28 to 36.
        for (int i = 0; i < anglesCnt; i++) {
            mat[numberOfVertices - 1 - anglesCnt + i, numberOfVertices - 1] = 1;
        }
        // The cell at layer i and angle j is vertex 1 + i*anglesCnt + j. Each cell links outward
        // to the same angle one layer up and sideways to the next angle in its own layer.
        for (int i = 0; i < layers; i++) {
            for (int j = 0; j < anglesCnt; j++) {
                int ver = 1 + i * anglesCnt + j;
                if (i + 1 < layers) {
                    int neigh = ver + anglesCnt;
                    mat[ver, neigh] = 1;
                    mat[neigh, ver] = 1;
                }
                int neigh2 = ver + 1;
                // The last angle wraps to the first: with 9 angles, vertex 9 (layer 0, j 8) links
                // to vertex 1.
                if (j + 1 == anglesCnt) {
                    neigh2 -= anglesCnt;
                }
                mat[ver, neigh2] = 1;
                mat[neigh2, ver] = 1;
            }
        }

        //SEARCH FOR PATH ON THE GRAPH LOGIC

        bool[] used = new bool[numberOfVertices]; //not all who are used at the end, only ones in path
        List<int> path = new List<int>();
        // Each round asks for a path from the outside to the centre. If the accepted path has
        // fewer than minDist vertices, minDist drops by one and the search repeats.
        for (; minDist > 0; minDist--) {
            bool decentPath = false;
            int failedTries = 0;
            while (!decentPath) {
                for (int i = 0; i < used.Length; i++) {
                    used[i] = false;
                }
                path.Clear();
                // In dead-end mode the start is any vertex from the second ring outward, up to and
                // including the outside vertex itself; otherwise the walk begins at the centre.
                int start = UnityEngine.Random.Range(anglesCnt + 1, numberOfVertices);
                if (!isDeadEndPresent) {
                    start = 0;
                }
                // dfs fills path in reverse, from the outside vertex at index 0 back to start, so
                // a vertex's index in path counts its steps from the exit.
                dfs(start, mat, used, path);

                for (int i = 0; i < path.Count; i++) {
                    // A path is accepted when vertex 0 appears at index minDist*4/5 or later:
                    // minDist 20 needs the centre at index 16 or more. A walk that never passes
                    // the centre, or never reaches the outside, leaves no 0 in path and is
                    // rejected.
                    if (path[i] == 0 && i >= minDist * 4 / 5) {
                        decentPath = true;
                        break;
                    }
                }
                // Every numberOfVertices failed tries lower minDist by one, so a target that no
                // path reaches does not hold the search for ever.
                if (!decentPath && ++failedTries % numberOfVertices == 0 && minDist > 1) {
                    minDist--;
                }
            }

            // Example: with minDist 20, an accepted path of 17 vertices fails here. The next round
            // then wants 19 vertices, with vertex 0 at index 15 or more.
            if (path.Count >= minDist) 
                break;
        }

        // At minDist 1 the bar is index 0, so any path through the centre is accepted. Zero here
        // therefore means minDist was already zero before the search; path is then empty and no
        // passage opens.
        if(minDist == 0) {
            Debug.Log("BAD!");
        }
        //all blocks to build
        bool[,] connections = new bool[numberOfVertices, numberOfVertices];
        // used now marks only the vertices of the final path; shouldCleanRedundant relies on it to
        // keep walls beside the route.
        used = new bool[numberOfVertices];
        for (int i = 0; i < path.Count; i++) {
            used[path[i]] = true;
        }
        for (int i = 0; i < numberOfVertices; i++) {
            for (int j = 0; j < numberOfVertices; j++) {
                connections[i, j] = false;
            }
        }
        // Only consecutive path vertices become open passages; every other adjacent pair keeps its
        // wall below.
        for (int i = 0; i < path.Count - 1; i++) {
            connections[path[i], path[i + 1]] = true;
            connections[path[i + 1], path[i]] = true;
        }


        // The centre circle has radius 5 and the rings add 12 units in total, so the outer rim
        // sits at radius 17 for any layer count. With 4 layers each ring is 3 units deep.
        float angles = 360f / anglesCnt;
        float radius = 5;
        float radiusStep = 12f / layers;

        List<BuildCommand> streaksToBuild = new List<BuildCommand>();

        // An arc closes the centre's side of each first-ring cell the path does not use to enter
        // the centre; cell i+1 sits at angle i. These arcs and the outer rim ignore
        // shouldCleanRedundant.
        for (int i = 0; i < anglesCnt; i++) {
            if (!connections[0, i + 1]) {
                float alpha = angles * i;
                // Each cell spans half a sector either side of its angle. With 9 angles, cell 0
                // runs from -20 to 20 degrees, stored as 340 to 20, so alpha1 can exceed alpha2
                // for the first cell.
                float alpha1 = alpha - angles / 2;
                float alpha2 = alpha + angles / 2;
                if(alpha1 < 0) {
                    alpha1 += 360;
                }
                streaksToBuild.Add(new BuildCommand().AssignLerp(radius, alpha1, alpha2));
            }
        }

        // The outer rim gets an arc for every outermost cell except the one whose link to the
        // outside is on the path; that gap is the exit.
        for (int i = 0; i < anglesCnt; i++) {
            if (!connections[numberOfVertices - 1 - anglesCnt + i, numberOfVertices - 1]) {
                float alpha = angles * i;
                float alpha1 = alpha - angles / 2;
                float alpha2 = alpha + angles / 2;
                if (alpha1 < 0) {
                    alpha1 += 360;
                }
                streaksToBuild.Add(new BuildCommand().AssignLerp(radius + layers * radiusStep, alpha1, alpha2));
            }
        }
        // Inner walls are an arc between a cell and the one outside it, and a radial segment
        // between a cell and its next-angle neighbour, each only where the path does not pass.
        for (int i = 0; i < layers; i++) {
            for (int j = 0; j < anglesCnt; j++) {
                int ver = 1 + i * anglesCnt + j;
                if (i + 1 < layers) {
                    int neigh = ver + anglesCnt;
                    if (!connections[ver, neigh]) {
                        // With shouldCleanRedundant, walls with no path cell on either side are
                        // skipped.
                        if (!shouldCleanRedundant || used[ver] || used[neigh]) {
                            float alpha = angles * j;
                            float alpha1 = alpha - angles / 2;
                            float alpha2 = alpha + angles / 2;
                            if (alpha1 < 0) {
                                alpha1 += 360;
                            }
                            // The arc lies on the boundary between layer i and layer i+1, at
                            // radius 5 + (i+1)*radiusStep.
                            streaksToBuild.Add(new BuildCommand().AssignLerp(radius + (i + 1) * radiusStep, alpha1, alpha2));
                        }
                    }
                }
                int neigh2 = ver + 1;
                if (j + 1 == anglesCnt) {
                    neigh2 -= anglesCnt;
                }
                if (!connections[ver, neigh2]) {
                    if (!shouldCleanRedundant || used[ver] || used[neigh2]) {
                        // The radial wall sits on the boundary between angle j and j+1, spanning
                        // layer i's inner to outer radius; with 9 angles and j 0 that is 20
                        // degrees.
                        float alpha2 = angles * (j + 1) - angles / 2;
                        streaksToBuild.Add(new BuildCommand().AssignBlock(radius + i * radiusStep, radius + (i + 1) * radiusStep, alpha2));
                    }
                }
            }
        }

        return streaksToBuild;

    }

    /// <summary>
    /// Lays cells on a size-by-size grid, merges a centre block into vertex 0, and links cells up,
    /// down, left and right, with border cells opening to the outside vertex count-1.
    /// </summary>
    public List<BuildCommand> GenerateSquare(int size, int centreSize, bool shouldCleanRedundant, int minDist, bool isDeadEndPresent) {
        //DEAD END LOGIC

        if (size < 7) {
            // Grids smaller than 7 are raised to 7.
            size = 7;
        }
        // centreSize is bumped by one when its parity differs from size or when it is zero: size 7
        // with centreSize 2 gives 3, and with 0 gives 1.
        if(size % 2 != centreSize % 2 || centreSize == 0) {
            centreSize++;
        }
        // A centre as wide as the grid shrinks to size-2, leaving a one-cell band around it.
        if (centreSize >= size) {
            centreSize = size - 2;
        }

        if(VoodooSauce.GetPlayerCohort() == "Square level 3, easier" 
            || VoodooSauce.GetPlayerCohort() == "Square level 5, easier" 
            || VoodooSauce.GetPlayerCohort() == "Square level 7, easier" 
            || VoodooSauce.GetPlayerCohort() == "Square level 11, easier") {
            minDist = Mathf.Max(minDist - 5, 1);
        }
        if (VoodooSauce.GetPlayerCohort() == "Square level 3, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 5, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 7, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 11, harder") {
            // Harder cohorts add 10 here, against 5 in GenerateBasic and GenerateHexa.
            minDist += 10;
        }

        // Cells within centreSize/2 of the middle in both directions all get vertex 0; the rest
        // are numbered from 1 in row-major order. Size 7 with centreSize 3 zeroes rows and columns
        // 2 to 4 and numbers 40 cells. The extra increment below makes count 42, with the outside
        // at 41.
        int count = 1;
        int[,] cells = new int[size, size];
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                if(Mathf.Abs(i - (size - 1) / 2f ) < centreSize / 2f + 0.001 && Mathf.Abs(j - (size - 1) / 2f) < centreSize / 2f + 0.001) {
                    cells[i, j] = 0;
                } else {
                    cells[i, j] = count++;
                }
            }
        }
        count ++;
        // Caps minDist at the cell count minus 4, as GenerateBasic does.
        if (minDist > count - 6) {
            minDist = count - 6;
        }
        int[,] mat = new int[count, count];
        // Every cell in the top row, left column, bottom row or right column links to the outside
        // vertex.
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                if(i == 0) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                } else {
                    // Two numbered cells always connect vertically. A centre cell connects to a
                    // numbered cell above it except in the middle column, unless the centre is a
                    // single cell. The centre's bottom, left and right edges never connect, so
                    // vertex 0 opens only upward; with centreSize 3 that is through columns
                    // size/2-1 and size/2+1.
                    if((cells[i, j] != 0 && cells[i - 1, j] != 0) ||
                        (cells[i, j] == 0 && cells[i - 1, j] != 0 && (j !=size/2 || centreSize == 1))) {
                        mat[cells[i, j], cells[i - 1, j]] = 1;
                        mat[cells[i - 1, j], cells[i, j]] = 1;
                    }
                }

                if(j == 0) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                } else {
                    if(cells[i, j] != 0 && cells[i, j - 1] != 0) { 
                        mat[cells[i, j], cells[i, j - 1]] = 1;
                        mat[cells[i, j - 1], cells[i, j]] = 1;
                    }
                }
                if(i == size - 1) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                }
                if (j == size - 1) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                }
            }
        }

        // Self-loops are harmless, since dfs marks a vertex used before scanning its row.
        for (int i = 0; i < count; i++) {
            mat[i, i] = 1;
        }

        //visited vertices
        bool[] used = new bool[count];
        List<int> path = new List<int>();
        
        while (minDist > 0) {
            bool decentPath = false;
            int failedTries = 0;
            while (!decentPath) {
                for (int i = 0; i < used.Length; i++) {
                    used[i] = false;
                }
                // The four corner cells start as used, so dfs never walks into them; only a start
                // placed on a corner can put one in the path.
                used[cells[0, 0]] = true;
                used[cells[0, size - 1]] = true;
                used[cells[size - 1, 0]] = true;
                used[cells[size - 1, size - 1]] = true;
                path.Clear();
                // In dead-end mode the start is drawn from the upper half of the vertex numbers,
                // which can include the outside vertex; otherwise it is the centre.
                int start = UnityEngine.Random.Range(count / 2, count);
                if (!isDeadEndPresent) {
                    start = 0;
                }
                dfs(start, mat, used, path);

                for (int i = 0; i < path.Count; i++) {
                    // Here the centre must sit at least minDist steps from the exit, a higher bar
                    // than the 4/5 share in GenerateBasic.
                    if (path[i] == 0 && i >= minDist) {
                        decentPath = true;
                        break;
                    }
                }
                // Every count failed tries lower minDist by one, so a target that no path
                // reaches does not hold the search for ever.
                if (!decentPath && ++failedTries % count == 0 && minDist > 1) {
                    minDist--;
                }
            }

            if (path.Count > minDist)
                break;
        }

        if (minDist == 0) {
            Debug.Log("BAD!");
        }

        bool[,] connections = new bool[count, count];
        used = new bool[count];
        for (int i = 0; i < path.Count; i++) {
            used[path[i]] = true;
        }
        for (int i = 0; i < count; i++) {
            for (int j = 0; j < count; j++) {
                connections[i, j] = false;
            }
        }
        for (int i = 0; i < path.Count - 1; i++) {
            connections[path[i], path[i + 1]] = true;
            connections[path[i + 1], path[i]] = true;
        }

        List<BuildCommand> streaksToBuild = new List<BuildCommand>();

        // Each cell's top and left walls are judged against the cell above and the cell to its
        // left, or against the outside on the first row and column. Bottom and right walls are
        // judged only on the last row and column, so every shared edge is considered once.
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                if (i == 0) {
                    int neigh = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[neigh, neigh1]) {
                        if (!shouldCleanRedundant || used[neigh] || used[neigh1]) {
                            // AddBlockCommand numbers the edges 0 left, 1 top, 2 right and 3
                            // bottom.
                            AddBlockCommand(streaksToBuild, size, i, j, 1);
                        }
                    }
                } else {
                    int cur = cells[i, j];
                    int neigh = cells[i - 1, j];
                    // An edge between two centre cells lies inside the centre block and gets no
                    // wall.
                    if(!(cur == 0 && neigh == 0)) {
                        if (!connections[cur, neigh]) {
                            if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                                AddBlockCommand(streaksToBuild, size, i, j, 1);
                            }
                        }
                    }
                }

                if (j == 0) {
                    int neigh = cells[i, j];
                    int neigh1= count - 1;
                    if (!connections[neigh, neigh1]) {
                        if (!shouldCleanRedundant || used[neigh] || used[neigh1]) {
                            AddBlockCommand(streaksToBuild,size, i, j, 0);
                        }
                    }
                } else {
                    int cur = cells[i, j];
                    int neigh = cells[i, j-1];
                    if (!(cur == 0 && neigh == 0)) {
                        if (!connections[cur, neigh]) {
                            if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                                AddBlockCommand(streaksToBuild, size, i, j, 0);
                            }
                        }
                    }
                }
                if (i == size - 1) {
                    int neigh = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[neigh, neigh1]) {
                        if (!shouldCleanRedundant || used[neigh] || used[neigh1]) {
                            AddBlockCommand(streaksToBuild, size, i, j, 3);
                        }
                    }
                }
                if (j == size - 1) {
                    int cur = cells[i, j];
                    int neigh = count - 1;
                    if (!connections[cur, neigh]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                            AddBlockCommand(streaksToBuild, size, i, j, 2);
                        }
                    }
                }
            }
        }

        return streaksToBuild;
    }

    /// <summary>
    /// The board is 30 units wide, centred on the origin, with row 0 at the top. For size 7 the
    /// cell side is 4.29, cell (0,0) is centred at (-12.86, 12.86), and its top edge runs from
    /// (-15, 15) to (-10.71, 15).
    /// </summary>
    private void AddBlockCommand(List<BuildCommand> commands,int size, int i, int j, int dir) {
        float square = 30f / size;
        float xx = square * (j + 0.5f - size / 2f);
        float yy = square * (size - i - 1 + 0.5f - size / 2f);
        if (dir == 0) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx - square / 2, yy - square / 2),
                new Vector2(xx - square / 2, yy + square / 2)));
        }
        if (dir == 1) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx - square / 2, yy + square / 2), 
                new Vector2(xx + square / 2, yy + square / 2)));
        }
        if (dir == 2) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx + square / 2, yy - square / 2),
                new Vector2(xx + square / 2, yy + square / 2)));
        }
        if (dir == 3) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx - square / 2, yy - square / 2),
                new Vector2(xx + square / 2, yy - square / 2)));
        }
    }

    /// <summary>
    /// Lays triangular cells in size rows, row i holding 2i+1 triangles. A nine-triangle centre is
    /// merged into vertex 0, and its apex is the only opening.
    /// </summary>
    public List<BuildCommand> GenerateTriangle(int size, bool shouldCleanRedundant, int minDist, bool isDeadEndPresent) {
        //DEAD END LOGIC

        if (size < 7) {
            size = 7;
        }

        if (VoodooSauce.GetPlayerCohort() == "Square level 3, easier"
            || VoodooSauce.GetPlayerCohort() == "Square level 5, easier"
            || VoodooSauce.GetPlayerCohort() == "Square level 7, easier"
            || VoodooSauce.GetPlayerCohort() == "Square level 11, easier") {
            minDist = Mathf.Max(minDist - 5, 1);
        }
        if (VoodooSauce.GetPlayerCohort() == "Square level 3, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 5, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 7, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 11, harder") {
            minDist += 10;
        }

        int count = 1;
        int[,] cells = new int[size, 2 * size + 1];

        // midd is one row past the centre's apex and is forced odd. Size 7 gives 4, bumped to 5,
        // so the centre covers row 4 cell 4, row 5 cells 4 to 6, and row 6 cells 4 to 8.
        int midd = size / 2 + 1;
        if(midd %2 == 0) {
            midd++;
        }

        for (int i = 0; i < size; i++) {
            // Even j have their base along the row below, and odd j sit between them. The grid
            // holds size*size cells; size 7 gives 49 cells, 40 of them numbered, and count 42.
            for (int j = 0; j < i*2 + 1; j++) {
                if (i == midd - 1 && j == i || i == midd && Mathf.Abs(i - j) < 2 ||
                    i == midd + 1 && Mathf.Abs(i - j) < 3) {
                    cells[i, j] = 0;
                } else {
                    cells[i, j] = count++;
                }
            }
        }
        count++;
        // Caps minDist at the cell count minus 4, as GenerateBasic does.
        if (minDist > count - 6) {
            minDist = count - 6;
        }
        int[,] mat = new int[count, count];
        // Each cell links to its left neighbour in the row and, for even j, to the triangle (i+1,
        // j+1) under its base. The outside links to j 0, to j 2i, and to even cells of the last
        // row.
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < 2 * i + 1; j++) {
                if (j == 0) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                } else {
                    if (cells[i, j] != 0 && cells[i, j-1] != 0) {
                        mat[cells[i, j], cells[i, j - 1]] = 1;
                        mat[cells[i, j - 1], cells[i, j]] = 1;
                    }
                }

                if (j == 2 * i) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                } 

                if(j % 2 == 0) {
                    if(i + 1 < size) {
                        if (cells[i, j] != 0 && cells[i + 1, j + 1] != 0) {
                            mat[cells[i, j], cells[i + 1, j + 1]] = 1;
                            mat[cells[i + 1, j + 1], cells[i, j]] = 1;
                        }
                    } else{
                        mat[cells[i, j], count - 1] = 1;
                        mat[count - 1, cells[i, j]] = 1;
                    }
                }
                
                // The apex triangle of the centre is joined to both its side neighbours without
                // the zero check; every other link needs two numbered cells, so these two sides
                // are vertex 0's only openings.
                if(i == midd - 1 && j == i) {
                    mat[cells[i, j], cells[i, j - 1]] = 1;
                    mat[cells[i, j - 1], cells[i, j]] = 1;

                    mat[cells[i, j], cells[i, j + 1]] = 1;
                    mat[cells[i, j + 1], cells[i, j]] = 1;
                }
            }
        }
        for (int i = 0; i < count; i++) {
            mat[i, i] = 1;
        }

        //visited vertices
        bool[] used = new bool[count];
        List<int> path = new List<int>();
        
        for (; minDist > 0; minDist--) {
            bool decentPath = false;
            int failedTries = 0;
            while (!decentPath) {
                for (int i = 0; i < used.Length; i++) {
                    used[i] = false;
                }
                path.Clear();
                // In dead-end mode the start comes from the upper half of the vertex numbers;
                // otherwise it is the centre.
                int start = UnityEngine.Random.Range(count / 2, count);
                if (!isDeadEndPresent) {
                    start = 0;
                }
                dfs(start, mat, used, path);

                for (int i = 0; i < path.Count; i++) {
                    // The centre must appear at index minDist*3/5 or later: minDist 20 needs index
                    // 12.
                    if (path[i] == 0 && i >= minDist * 3 / 5) {
                        decentPath = true;
                        break;
                    }
                }
                // Every count failed tries lower minDist by one, so a target that no path
                // reaches does not hold the search for ever.
                if (!decentPath && ++failedTries % count == 0 && minDist > 1) {
                    minDist--;
                }
            }
            
            if(path.Count > minDist)
                break;
        }

        if (minDist == 0) {
            Debug.Log("BAD!");
        }
        //all blocks to build

        bool[,] connections = new bool[count, count]; 
        used = new bool[count];
        for (int i = 0; i < path.Count; i++) {
            used[path[i]] = true;
        }
        for (int i = 0; i < count; i++) {
            for (int j = 0; j < count; j++) {
                connections[i, j] = false;
            }
        }
        for (int i = 0; i < path.Count - 1; i++) {
            connections[path[i], path[i + 1]] = true;
            connections[path[i + 1], path[i]] = true;
        }

        List<BuildCommand> streaksToBuild = new List<BuildCommand>();

        // For each cell the left side is judged against j-1. The last cell of a row also gets its
        // right side judged, and each even cell its base.
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < 2 * i + 1; j++) {
                if (j == 0) {
                    int neigh = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[neigh, neigh1]) {
                        if (!shouldCleanRedundant || used[neigh] || used[neigh1]) {
                            AddTriangleBlockCommand(streaksToBuild, size, i, j, 0);
                        }
                    }
                } else {
                    int cur = cells[i, j];
                    int neigh = cells[i, j - 1];
                    if (!(cur == 0 && neigh == 0)) {
                        if (!connections[cur, neigh]) {
                            if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                                // An even cell's left side rises from its bottom-left corner to
                                // its apex (dir 0). An odd cell's left side runs from its bottom
                                // point up to its top-left corner (dir 1).
                                if (j % 2 == 0) {
                                    AddTriangleBlockCommand(streaksToBuild, size, i, j, 0);
                                } else {
                                    AddTriangleBlockCommand(streaksToBuild, size, i, j, 1);
                                }
                            }
                        }
                    }
                }

                if (j == 2 * i) {
                    int neigh = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[neigh, neigh1]) {
                        if (!shouldCleanRedundant || used[neigh] || used[neigh1]) {
                            // The row's right edge is drawn as the left side of an odd cell at
                            // j+1, which lands on the last triangle's right side.
                            AddTriangleBlockCommand(streaksToBuild, size, i, j + 1, 1);
                        }
                    }
                } 

                if (j % 2 == 0) {
                    // On the last row the base faces the outside vertex instead of a cell below.
                    if (i + 1 < size) {
                        int cur = cells[i, j];
                        int neigh = cells[i + 1, j + 1];
                        if (!(cur == 0 && neigh == 0)) {
                            if (!connections[cur, neigh]) {
                                if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                                    AddTriangleBlockCommand(streaksToBuild, size, i, j, 2);
                                }
                            }
                        }
                    } else {
                        int cur = cells[i, j];
                        int neigh = count - 1;
                        if (!connections[cur, neigh]) {
                            if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                                AddTriangleBlockCommand(streaksToBuild, size, i, j, 2);
                            }
                        }
                    }
                }
            }
        }

        return streaksToBuild;
    }

    /// <summary>
    /// Triangles have side 2*square = 40/size and height square*√3. xx is the cell's offset from
    /// its row's centre in steps of half a side, so every row is centred on x=0, and rows are
    /// lifted by 2.5 heights. Size 7 gives a side of 5.71 and a height of 4.95.
    /// </summary>
    private void AddTriangleBlockCommand(List<BuildCommand> commands, int size, int i, int j, int dir) {
        float square = 20f / size;
        float height = square * Mathf.Sqrt(3);
        float yy = height * (size - i - 1 + 0.5f - size / 2f) + height * 2.5f;
        
        float xx = square * (j + 0.5f - (i*2 + 1) / 2f);
        if (dir == 0) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx - square, yy - height / 2),
                new Vector2(xx, yy + height / 2)));
        }
        if (dir == 1) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx, yy - height / 2 ),
                new Vector2(xx - square, yy  + height / 2)));
        }
        if (dir == 2) {
            commands.Add(new BuildCommand().AssignSegment(new Vector2(xx - square, yy - height / 2),
                new Vector2(xx + square, yy - height / 2)));
        }
    }

    /// <summary>
    /// Lays hexagonal cells in a hexagon of size rows, row i holding size - |size/2 - i| cells;
    /// size 7 gives rows of 4, 5, 6, 7, 6, 5 and 4, so 37 cells.
    /// </summary>
    public List<BuildCommand> GenerateHexa(int size, bool shouldCleanRedundant, int minDist, bool isDeadEndPresent) {
        //DEAD END LOGIC

        if (size < 7) {
            size = 7;
        }

        if (size % 2 != 1) {
            // An even size is bumped so that a single middle row exists.
            size++;
        }

        if (VoodooSauce.GetPlayerCohort() == "Square level 3, easier"
            || VoodooSauce.GetPlayerCohort() == "Square level 5, easier"
            || VoodooSauce.GetPlayerCohort() == "Square level 7, easier"
            || VoodooSauce.GetPlayerCohort() == "Square level 11, easier") {
            minDist = Mathf.Max(minDist - 5, 1);
        }
        if (VoodooSauce.GetPlayerCohort() == "Square level 3, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 5, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 7, harder"
            || VoodooSauce.GetPlayerCohort() == "Square level 11, harder") {
            minDist += 5;
        }
        int count = 1;
        int[,] cells = new int[size, size];
        {
            for (int i = 0; i < size; i++) {
                int col = size - Mathf.Abs(size / 2 - i);

                for (int j = 0; j < col; j++) {
                    // The centre is the middle row's cells size/2-1 to size/2+1 plus cells
                    // size/2-1 and size/2 of each adjacent row, seven cells that all share vertex
                    // 0. Size 7 numbers 30 cells and makes count 32.
                    if (i == size / 2 && Mathf.Abs(j - size / 2) <= 1 || 
                        Mathf.Abs(size / 2 - i) == 1 && (j == size / 2 || j == size / 2 - 1)) {
                        cells[i, j] = 0;
                    } else {
                        cells[i, j] = count++;
                    }
                }
            }
        }
        count++;
        // Caps minDist at the cell count minus 4, as GenerateBasic does.
        if (minDist > count - 6) {
            minDist = count - 6;
        }
        int[,] mat = new int[count, count];

        // Each cell links left in its row and to two cells in the row above: (i-1,j) and (i-1,j-1)
        // while rows grow, and (i-1,j) and (i-1,j+1) once they shrink. Cells on the first and last
        // rows and at either row end link to the outside.
        for (int i = 0; i < size; i++) {
            int col = size - Mathf.Abs(size / 2 - i);

            for (int j = 0; j < col; j++) {
                if (i == 0) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                } else {
                    // Slots past a row's end are never numbered and read as 0, like the centre, so
                    // the nonzero check also drops the (i-1,j) link for the last cell of a growing
                    // row.
                    if (cells[i, j] != 0 && cells[i - 1, j] != 0) {
                        mat[cells[i, j], cells[i - 1, j]] = 1;
                        mat[cells[i - 1, j], cells[i, j]] = 1;
                    }
                    if (i <= size / 2) {
                        if(j > 0 && cells[i, j] != 0 && cells[i - 1, j - 1] != 0) {
                            mat[cells[i, j], cells[i - 1, j - 1]] = 1;
                            mat[cells[i - 1, j - 1], cells[i, j]] = 1;

                        }
                    } else {
                        if (cells[i, j] != 0 && cells[i - 1, j + 1] != 0) {
                            mat[cells[i, j], cells[i - 1, j + 1]] = 1;
                            mat[cells[i - 1, j + 1], cells[i, j]] = 1;

                        }
                    }
                    // The centre opens only straight up and down the middle column, bypassing the
                    // zero check: its cell in row size/2-1 links to the row above, and its cell in
                    // row size/2+1 to the row below. For size 7 the centre joins cells (1,3) and
                    // (5,3).
                    if(j == size / 2) {
                        if(i == size/2 - 1) {
                            mat[cells[i, j], cells[i - 1, j]] = 1;
                            mat[cells[i - 1, j], cells[i, j]] = 1;

                        }
                        if (i == size / 2 + 1) {
                            mat[cells[i, j], cells[i + 1, j]] = 1;
                            mat[cells[i + 1, j], cells[i, j]] = 1;
                        }
                    }
                }
                if (j == 0) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                } else {
                    if (cells[i, j] != 0 && cells[i, j - 1] != 0) {
                        mat[cells[i, j], cells[i, j - 1]] = 1;
                        mat[cells[i, j - 1], cells[i, j]] = 1;
                    }
                }
                if (i == size - 1) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                }
                if (j + 1 == col) {
                    mat[cells[i, j], count - 1] = 1;
                    mat[count - 1, cells[i, j]] = 1;
                }
            }
        }
        for (int i = 0; i < count; i++) {
            mat[i, i] = 1;
        }

        //visited vertices
        bool[] used = new bool[count];
        List<int> path = new List<int>();

        for (; minDist > 0; minDist--) {
            bool decentPath = false;
            int failedTries = 0;
            while (!decentPath) {
                for (int i = 0; i < used.Length; i++) {
                    used[i] = false;
                }
                path.Clear();
                // In dead-end mode any numbered cell can be the start; otherwise the centre.
                int start = Random.Range(1, count-1);
                if (!isDeadEndPresent) {
                    start = 0;
                }
                dfs(start, mat, used, path);

                for (int i = 0; i < path.Count; i++) {
                    // Same 3/5 bar as GenerateTriangle: minDist 20 needs vertex 0 at index 12 or
                    // more.
                    if (path[i] == 0 && i >= minDist * 3 / 5) {
                        decentPath = true;
                        break;
                    }
                }
                // Every count failed tries lower minDist by one, so a target that no path
                // reaches does not hold the search for ever.
                if (!decentPath && ++failedTries % count == 0 && minDist > 1) {
                    minDist--;
                }
            }

            if (path.Count > minDist)
                break;
        }

        if (minDist == 0) {
            Debug.Log("BAD!");
        }
        //all blocks to build

        bool[,] connections = new bool[count, count];
        used = new bool[count];
        for (int i = 0; i < path.Count; i++) {
            used[path[i]] = true;
        }
        // Unlike the other layouts, the diagonal is true here. Two centre cells, both vertex 0,
        // therefore count as connected and get no wall, which takes the place of the both-zero
        // checks used elsewhere.
        for (int i = 0; i < count; i++) {
            for (int j = 0; j < count; j++) {
                connections[i, j] = false;
                if (i == j) {
                    connections[i, j] = true;
                }
            }
        }
        for (int i = 0; i < path.Count - 1; i++) {
            connections[path[i], path[i + 1]] = true;
            connections[path[i + 1], path[i]] = true;
        }
        List<BuildCommand> streaksToBuild = new List<BuildCommand>();

        // Each cell's two upper edges and its left edge are judged against neighbours. Board edges
        // are added on the first and last rows and at both row ends.
        for (int i = 0; i < size; i++) {
            int col = size - Mathf.Abs(size / 2 - i);
            for (int j = 0; j < col; j++) {

                if (i == 0) {
                    int cur = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[cur, neigh1]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh1]) {
                            AddHexaSegment(streaksToBuild, size, i, j, 0);
                            AddHexaSegment(streaksToBuild, size, i, j, 1);
                        }
                    }
                } else {
                    int cur = cells[i, j];
                    int neigh = cells[i - 1, j];
                    if (!connections[cur, neigh]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                            // (i-1,j) is the upper-right neighbour while rows grow and the
                            // upper-left one once they shrink, so the edge drawn flips between dir
                            // 1 and dir 0.
                            if (i <= size / 2) {
                                AddHexaSegment(streaksToBuild, size, i, j, 1);
                            } else {
                                AddHexaSegment(streaksToBuild, size, i, j, 0);
                            }
                        }
                    }
                    if (i <= size / 2) {
                        if (j > 0) {
                            int cur1 = cells[i, j];
                            int neigh1 = cells[i - 1, j - 1];
                            if (!connections[cur1, neigh1]) {
                                if (!shouldCleanRedundant || used[cur1] || used[neigh1]) {
                                    AddHexaSegment(streaksToBuild, size, i, j, 0);
                                }
                            }
                        }
                    } else {
                        int cur1 = cells[i, j];
                        int neigh1 = cells[i - 1, j + 1];
                        if (!connections[cur1, neigh1]) {
                            if (!shouldCleanRedundant || used[cur1] || used[neigh1]) {
                                AddHexaSegment(streaksToBuild, size, i, j, 1);
                            }
                        }
                    }
                }

                // A row's first cell closes its left edge, plus its upper-left edge in the top
                // half and its lower-left edge in the bottom half; the middle row gets both.
                if (j == 0) {
                    int cur = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[cur, neigh1]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh1]) {
                            AddHexaSegment(streaksToBuild, size, i, j, 5);
                            if (i <= size / 2) {
                                AddHexaSegment(streaksToBuild, size, i, j, 0);
                            }
                            if (i >= size / 2) {
                                AddHexaSegment(streaksToBuild, size, i, j, 4);
                            }
                        }
                    }
                } else {
                    int cur = cells[i, j];
                    int neigh = cells[i, j - 1];
                    if (!connections[cur, neigh]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh]) {
                            AddHexaSegment(streaksToBuild, size, i, j, 5);
                        }
                    }
                }

                if (i == size - 1) {
                    int cur = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[cur, neigh1]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh1]) {
                            AddHexaSegment(streaksToBuild, size, i, j, 3);
                            AddHexaSegment(streaksToBuild, size, i, j, 4);
                        }
                    }
                }
                // A row's last cell closes its right edge, plus upper-right in the top half and
                // lower-right in the bottom half.
                if (j+1 == col) {
                    int cur = cells[i, j];
                    int neigh1 = count - 1;
                    if (!connections[cur, neigh1]) {
                        if (!shouldCleanRedundant || used[cur] || used[neigh1]) {
                            AddHexaSegment(streaksToBuild, size, i, j, 2);
                            if (i <= size / 2) {
                                AddHexaSegment(streaksToBuild, size, i, j, 1);
                            }
                            if (i >= size / 2) {
                                AddHexaSegment(streaksToBuild, size, i, j, 3);
                            }
                        }
                    }
                }

            }
        }

        return streaksToBuild;
    }

    /// <summary>
    /// dir numbers the edges 0 upper-left, 1 upper-right, 2 right, 3 lower-right, 4 lower-left and
    /// 5 left. radius is 21/size, a hexagon is square = radius*√3 wide, and rows are
    /// (square+radius)/2 apart. For size 7: radius 3, width 5.20, rows 4.10 apart.
    /// </summary>
    private void AddHexaSegment(List<BuildCommand> commands, int size, int i, int j, int dir) {
        float radius = 42f / size / 2f;
        float square = radius * Mathf.Sqrt(3);
        float height = 2 * radius;

        int col = size - Mathf.Abs(size / 2 - i);

        float yy = (square / 2 + radius / 2) * (size - i - 1 + 0.5f - size / 2f);
        float xx = square * (j + 0.5f - col / 2f);
        if (dir == 0) {
            commands.Add(new BuildCommand().AssignRSegment(new Vector2(xx, yy+ square/2),
                new Vector2(xx  - square / 2, yy  +  radius / 2)));
        }
        if (dir == 1) {
            commands.Add(new BuildCommand().AssignRSegment(new Vector2(xx , yy + square / 2),
                new Vector2(xx + square / 2, yy + radius / 2)));
        }
        if (dir == 2) {
            commands.Add(new BuildCommand().AssignRSegment(new Vector2(xx + square / 2, yy  - radius / 2),
                new Vector2(xx + square / 2 , yy + radius / 2)));
        }
        if (dir == 3) {
            commands.Add(new BuildCommand().AssignRSegment(new Vector2(xx , yy - square / 2),
                new Vector2(xx + square / 2, yy - radius /2)));
        }
        if (dir == 4) {
            commands.Add(new BuildCommand().AssignRSegment(new Vector2(xx , yy - square / 2),
                new Vector2(xx - square / 2, yy - radius / 2)));
        }
        if (dir ==5) {
            commands.Add(new BuildCommand().AssignRSegment(new Vector2(xx - square / 2, yy - radius / 2),
                new Vector2(xx - square / 2, yy + radius / 2)));
        }
    }

    /// <summary>
    /// Randomised depth-first search toward the last vertex of mat, the outside. Once a branch
    /// reaches it, each returning frame appends its own vertex, so foundVs ends as target, ..., v,
    /// the reverse of the walk. If the target is never reached, foundVs stays empty. Recursion
    /// depth can grow to the vertex count.
    /// </summary>
    private void dfs(int v, int[,] mat, bool[] used, List<int> foundVs) {
        // The target is never marked used, so it can be reached from any neighbour; it returns at
        // once without scanning its row.
        if (v == mat.GetLength(0) - 1) {
            foundVs.Add(v);
            return;
        }
        used[v] = true;
        List<int> neigh = new List<int>();
        for (int i = 0; i < mat.GetLength(0); i++) {
            if (mat[v, i] == 1 && !used[i]) {
                neigh.Add(i);
            }
        }
        // Drawing and removing a random index tries the neighbours in random order.
        while (neigh.Count > 0) {
            int rand = UnityEngine.Random.Range(0, neigh.Count);
            int continue_with = neigh[rand];
            neigh.RemoveAt(rand);
            
            dfs(continue_with, mat, used, foundVs);

            // A non-empty foundVs means a descendant reached the target, so this frame adds itself
            // and stops trying other neighbours.
            if (foundVs.Count > 0) {
                foundVs.Add(v);
                return;
            }
        }
        
    }

}
