using UnityEngine;

/// <summary>
/// The boulder's GUI: the icon of the active booster and the huge marker.
/// </summary>
public class PlayerObjectGUIHyroscope : MonoBehaviour
{
    public GameObject powerIcon;
    public GameObject shieldIcon;
    public GameObject speedIcon;
    public GameObject hugeIcon;

    /// <summary>
    /// Shows the booster's icon only; NONE shows none.
    /// </summary>
    public void UpdateBonusIcon(ColliderBonus.BoosterType type)
    {
        powerIcon.SetActive(type == ColliderBonus.BoosterType.POWER);
        shieldIcon.SetActive(type == ColliderBonus.BoosterType.SHIELD);
        speedIcon.SetActive(type == ColliderBonus.BoosterType.SPEED);
    }

    public void SetHuge(bool huge)
    {
        hugeIcon.SetActive(huge);
    }
}
