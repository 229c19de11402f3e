/*
 * Opens the units selector screen through the screen controller when ShowUnitsSelector is invoked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Dordevel.UI;

namespace Hangar.UnitsSelector
{
    public class ShowUnitsSelectorButton : MonoBehaviour
    {
        public void ShowUnitsSelector()
        {
            ScreenController.Show<UnitsSelectorScreen>();
        }
    }
}
