/*
 * Holds inspector-set settings for one menu page and has no behaviour.
 */
using UnityEngine;

public class MenuPage : MonoBehaviour
{
    public MenuState IdentyfikatorMenu;
    public bool DzbanekCentrum;
    public bool PrzeniesInstant;
    public bool NieZapisujDzbanka;
}
