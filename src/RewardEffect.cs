using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pays a reward with a flying coin: a copy of the coin, with the amount label its caller has just
/// filled, flies from the coin's place to the counter, and the coins (or x-coins, which are gems)
/// are added when it lands. Callers add nothing themselves. The coin sits at its start point and
/// never moves; the effect object must stay active, as the copies fly under it.
/// </summary>
public class RewardEffect : MonoBehaviour
{
    [SerializeField] private GameObject coin;
    [SerializeField] private GameObject counter;
    [SerializeField] private float flyTime = 0.75f;

    public void PlayRewardEffect(double amount)
    {
        Fly(() => GameManager.Instance.AddCoins(amount));
    }

    public void PlayRewardEffectXCoins(int amount)
    {
        Fly(() => GameManager.Instance.AddGems(amount));
    }

    /// <summary>
    /// Shows the coin at its start point after the delay; the tap that pays it comes later.
    /// </summary>
    public void SetStartPositionAndDisplayCoinWithDelay(float delay)
    {
        coin.SetActive(false);
        Invoke("DisplayCoin", delay);
    }

    private void DisplayCoin()
    {
        coin.SetActive(true);
    }

    private void Fly(TweenCallback pay)
    {
        GameObject flyingCoin = Instantiate(coin, transform);
        flyingCoin.transform.position = coin.transform.position;
        flyingCoin.SetActive(true);
        coin.SetActive(false);

        Sequence flySequence = DOTween.Sequence();
        flySequence.Append(flyingCoin.transform.DOMove(counter.transform.position, flyTime));
        flySequence.AppendCallback(() =>
        {
            Destroy(flyingCoin);
            pay();
        });
        flySequence.Append(counter.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.25f, 15, 1f));
    }
}
