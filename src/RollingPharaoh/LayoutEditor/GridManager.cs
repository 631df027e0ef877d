/*
 * Builds the editor's background grid when the singleton wakes: one instance of gridPrefab per
 * cell, named after its coordinate, under a shared root.
 */
using UnityEngine;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public class GridManager : Singleton<GridManager>
    {
        [SerializeField]
        private GameObject gridPrefab;

        private Transform gridsRoot;
        [SerializeField]
        private Coordinate xRange = new Coordinate(-50, 50);
        [SerializeField]
        private Coordinate yRange = new Coordinate(-50, 50);

        protected override void Awake()
        {
            base.Awake();
            gridsRoot = new GameObject("Grids Root").transform;
            CreateGrids();
        }

        /// <summary>
        /// Each range is used as a half-open min and max pair, so the default of -50 to 50 on both
        /// axes gives x and y from -50 to 49, which is 100 × 100 = 10,000 cells.
        /// </summary>
        private void CreateGrids()
        {
            int maxX = xRange.y;
            int maxY = yRange.y;
            for (int x = xRange.x; x < maxX; x++)
            {
                for (int y = yRange.x; y < maxY; y++)
                {
                    CreateGrid(new Coordinate(x, y));
                }
            }
        }

        private GameObject CreateGrid(Coordinate coor)
        {
            var obj = Instantiate(gridPrefab, gridsRoot);
            obj.transform.position = coor.ToVector3();
            obj.name = gridPrefab.name + coor.ToString();
            return obj;
        }
    }
}
