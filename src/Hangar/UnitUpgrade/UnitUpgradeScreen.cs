using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel.UI;

namespace Hangar.UnitUpgrade
{
    /// <summary>
    /// A unit's details, for the Unit in args[0]: its info frame, a preview that turns when dragged,
    /// and a button that chooses an unlocked unit to fight with. Upgrading the unit refreshes them.
    /// </summary>
    public class UnitUpgradeScreen : AbstractScreen
    {
        [SerializeField]
        private InfoFrame infoFrame;
        [SerializeField]
        private RawImage preview;
        [SerializeField]
        private UnitRotation rotation;
        [SerializeField]
        private Button selectButton;

        private PlayerInfo.Units.Unit unit;
        private UnitRenderer unitRenderer;

        public override void Show(object[] args = null)
        {
            if (args != null && args.Length > 0)
            {
                unit = (PlayerInfo.Units.Unit)args[0];
            }
            base.Show(args);
            Refresh();
        }

        public override void Hide(Action onHideCallback)
        {
            Release();
            base.Hide(onHideCallback);
        }

        private void Refresh()
        {
            Release();
            unitRenderer = UnitRendererController.Get(unit.Name);
            preview.texture = unitRenderer.Texture;
            rotation.Init(unitRenderer.UnitObject.transform);
            infoFrame.Show(unit, unitRenderer.UnitObject, Refresh);
            selectButton.interactable = unit.IsAvailable;
        }

        public void Select()
        {
            PlayerInfo.Units.SelectedUnit = unit;
        }

        private void Release()
        {
            if (unitRenderer != null)
            {
                UnitRendererController.Hide(unitRenderer);
            }
            unitRenderer = null;
        }
    }
}
