/*
 * Holds six inspector-assigned audio clips and exposes one method per clip that plays it as a
 * sound effect through AudioManager. ChapterEndPanel calls BalanceTicket after each affinity bar
 * settles.
 */
using UnityEngine;

public class ChapterEndSound : MonoBehaviour
{

    public AudioClip Seal;
    public AudioClip Heart;
    public AudioClip Doubt;
    public AudioClip SwipeScreen;
    public AudioClip Ticket;
    public AudioClip ChapterFinish;

    public void BalanceSeal()
    {
        AudioManager.Instance.PlaySFX(Seal);
    }

    public void BalanceHeart()
    {
        AudioManager.Instance.PlaySFX(Heart);
    }

    public void BalanceDoubt()
    {
        AudioManager.Instance.PlaySFX(Doubt);
    }

    public void BalanceSwipeScreen()
    {
        AudioManager.Instance.PlaySFX(SwipeScreen);
    }

    public void BalanceTicket()
    {
        AudioManager.Instance.PlaySFX(Ticket);
    }

    public void BalanceChapterFinish()
    {
        AudioManager.Instance.PlaySFX(ChapterFinish);
    }


}
