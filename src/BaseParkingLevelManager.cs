using UnityEngine;

namespace Parking
{
    /// <summary>
    /// The component on "LevelManager": the scene's levels, the directional arrow and the level's money
    /// label. The level played is the one of SaveScore.CurrentLevel (levels count from 1).
    /// </summary>
    public class BaseParkingLevelManager : MonoBehaviour
    {
        public ParkingLevel[] Levels;
        public UILabel MoneyLabel;
        public int TimesParked;
        public DirectionalArrow TheDirectionalArrow;

        public void SetDirectionalArrow(DirectionalArrow arrow)
        {
            TheDirectionalArrow = arrow;
        }

        public ParkingLevel GetLevel()
        {
            return Levels[Singleton<SaveScore>.Instance.CurrentLevel - 1];
        }

        public void UpdateMoneyLabel()
        {
            MoneyLabel.text = Singleton<SaveScore>.Instance.Money.ToString();
        }
    }
}
