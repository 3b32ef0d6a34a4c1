// Stand-in for Apex Path (Apex.WorldGeometry, pre-1.3 API): grids of cells the units walk on. No grid data is baked here, so
// the default grid manager answers with open ground: every position is a walkable cell.
using Apex.Common;
using UnityEngine;

namespace Apex.WorldGeometry
{
    public enum Axis { X, Y, Z }

    public class Cell
    {
        public readonly Vector3 position;
        readonly bool _blocked;

        public Cell(Vector3 position, bool blocked) { this.position = position; _blocked = blocked; }

        public bool isWalkable(AttributeMask mask) { return !_blocked; }
    }

    public interface IGrid
    {
        Cell GetCell(Vector3 position, bool adjustToBounds);
    }

    public interface IGridManager
    {
        IGrid GetGrid(Vector3 position);
    }

    public class GridManager : IGridManager, IGrid
    {
        public static IGridManager instance = new GridManager();

        public IGrid GetGrid(Vector3 position) { return this; }

        public Cell GetCell(Vector3 position, bool adjustToBounds) { return new Cell(position, false); }
    }

    public static class GeometryExtensions
    {
        // The cell at position when walkable; open ground has no better candidate within maxCellDistance.
        public static Cell GetNearestWalkableCell(IGrid grid, Vector3 position, Vector3 direction, bool requireWalkableFromPosition, int maxCellDistance, AttributeMask mask)
        {
            Cell cell = grid.GetCell(position, true);
            return cell != null && cell.isWalkable(mask) ? cell : null;
        }
    }

    // Marks a unit as an obstacle for the others' paths; nothing plans paths here.
    public class DynamicObstacle : MonoBehaviour { }
}
