/*
 * Holds references to UI pieces near the top of the screen and has private methods that move them
 * down or hide one. Most shift anchoredPosition.y by 40 units and the ticket price labels by 6,
 * while the top block is set to a fixed spot.
 */
using UnityEngine;

public class IPhoneXUIScaler : MonoBehaviour
{
    [SerializeField] private RectTransform topElements;
    [SerializeField] private GameObject liamaHeadInShopPanel;

    /// <summary>
    /// Per the header, these RectTransforms mark where flying coin animations end.
    /// </summary>
    [Space]
    [Header("Links to flying coins end position")]
    [SerializeField] private RectTransform endPosForWelcomeBackCoinsMovingTop;
    [SerializeField] private RectTransform endPosForWelcomeBackTripleCoinsMovingTop;
    [SerializeField] private RectTransform endPosForShareCoinsMovingTop;
    [SerializeField] private RectTransform endPosForLvlUpCoinsMovingTop;
    [SerializeField] private RectTransform endPosForLvlUpXCoinsMovingTop;

    [Space(10)]
    [SerializeField] private RectTransform levelUpFingerHelperImage;

    [Space(10)]
    [Header("Links to text prices for tickets in shop")]
    [SerializeField] private RectTransform[] textPricesForTicketsInShop;

    private void Start()
    {
    }

    private void PlaceTopUIElementsDown()
    {
        // Sets an absolute position and replaces x as well, so repeated calls leave it at (0,
        // -40); the other methods subtract from the current value, so their shifts add up on each
        // call.
        topElements.anchoredPosition = new Vector2(0f, -40f);
    }

    private void HideLiamaHeadImageInShopPanel()
    {
        liamaHeadInShopPanel.SetActive(false);
    }

    private void PlaceFlyingCoinsEndPositionDown()
    {
        // Only y changes; x is copied back because anchoredPosition is a struct and its fields
        // can't be set in place through the property.
        endPosForWelcomeBackCoinsMovingTop.anchoredPosition = new Vector2(endPosForWelcomeBackCoinsMovingTop.anchoredPosition.x,
         endPosForWelcomeBackCoinsMovingTop.anchoredPosition.y - 40f);

        endPosForWelcomeBackTripleCoinsMovingTop.anchoredPosition = new Vector2(endPosForWelcomeBackTripleCoinsMovingTop.anchoredPosition.x,
        endPosForWelcomeBackTripleCoinsMovingTop.anchoredPosition.y - 40f);

        endPosForShareCoinsMovingTop.anchoredPosition = new Vector2(endPosForShareCoinsMovingTop.anchoredPosition.x,
          endPosForShareCoinsMovingTop.anchoredPosition.y - 40f);

        endPosForLvlUpCoinsMovingTop.anchoredPosition = new Vector2(endPosForLvlUpCoinsMovingTop.anchoredPosition.x,
         endPosForLvlUpCoinsMovingTop.anchoredPosition.y - 40f);

        endPosForLvlUpXCoinsMovingTop.anchoredPosition = new Vector2(endPosForLvlUpXCoinsMovingTop.anchoredPosition.x,
          endPosForLvlUpXCoinsMovingTop.anchoredPosition.y - 40f);
    }

    private void PlaceLvlUpFingerHelperDown()
    {
        levelUpFingerHelperImage.anchoredPosition = new Vector2(levelUpFingerHelperImage.anchoredPosition.x,
            levelUpFingerHelperImage.anchoredPosition.y - 40f);
    }

    private void PlaceTextPricesForTicketsDown()
    {
        // An empty array moves nothing.
        for (int i = 0; i < textPricesForTicketsInShop.Length; i++)
        {
            textPricesForTicketsInShop[i].anchoredPosition = new Vector2(textPricesForTicketsInShop[i].anchoredPosition.x,
                textPricesForTicketsInShop[i].anchoredPosition.y - 6f);
        }
    }
}
