/*
 * Screen that lays out one selector cell per unit in the database, redrawing on Init and after
 * every Show. Cells are gathered once from the children of unitsCellsPlace and fetched by index
 * through GetElementOrClone.
 */
using Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dordevel.UI;

namespace Hangar.UnitsSelector
{
    public class UnitsSelectorScreen : AbstractScreen
    {
        [SerializeField]
        private RectTransform unitsCellsPlace;

        private List<UnitsSelectorCell> unitCells;

        public override void Init()
        {
            base.Init();
            Refresh();
        }

        public override void Show(object[] args = null)
        {
            base.Show(args);

            Refresh();
        }

        private void Refresh()
        {
            if (unitCells == null)
            {
                unitCells = unitsCellsPlace.GetComponentsInChildren<UnitsSelectorCell>().ToList();
            }

            var units = UnitsInfo.Units;
            for (int i = 0; i < units.Length; i++)
            {
                // Each cell gets the player's unit with that database name, which may be null.
                var unit = PlayerInfo.Units.Get(units[i].Name);
                Default.Utils.Utils.GetElementOrClone(unitCells, i).Init(unit);
            }
            // With exactly five units, cell 5 is filled with null and shows the placeholder after
            // cells 0 to 4.
            if (units.Length == 5)
            {
                Default.Utils.Utils.GetElementOrClone(unitCells, 5).Init(null);
            }
        }
    }
}
