/*
 * Holds the references to one leaderboard row's widgets, which RankLayerController fills and whose
 * wait icon it spins.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankLayerItemController : MonoBehaviour
{
    public GameObject rankBgGo;
    public Text rankText;
    public GameObject medalImageGo;
    public Image medalImage;
    public Image playerIconImage;
    public Text levelText;
    public Image nationalFlagImage;
    public Text playerNameText;
    public Text winsText;
    public Text ratioText;
    public Transform waitImageTf;
}
