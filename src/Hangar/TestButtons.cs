/*
 * Component that hides and then destroys its own game object as soon as it wakes, so nothing it
 * holds stays in the scene.
 */
using Data;
using Game;
using Dordevel;
using UnityEngine;

namespace Hangar
{
    public class TestButtons : MonoBehaviour
    {
        [SerializeField]
        private GameObject grid;
        [SerializeField]
        private RectTransform showButton;

        bool show;

        private void Awake()
        {
            Init();
        }

        public void ShowOrHide()
        {
        }

        public void Money()
        {
        }

        public void Crystals()
        {
        }

        public void Case(int index)
        {
        }

        public void Init()
        {
            // Deactivating first takes the object out of view this frame, because Destroy only
            // removes it at the end of the current frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        public void AddExp(int value)
        {
        }

        public void StartTutorialIntro()
        {
        }

        public void SetAbility(bool state)
        {
        }

        public void SkinUnlock(int skinId)
        {
        }

        public void DailyMissionsInc()
        {
        }

        public void DailyMissionsRegenerate()
        {
        }

        public void DailyMissionsRegenerateHard()
        {
        }
    }
}
