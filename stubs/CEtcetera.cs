// Stand-in for the store's review prompt, which can't be had here: it logs and counts the prompts. The
// player never rates, so nothing sets CPlayer._RateDone.
using UnityEngine;

public class CEtcetera : MonoBehaviour
{
    public int _ReviewAsks;
    public int _ReviewNowAsks;

    // Asks for a review when the store's own rules say it is time.
    public void AskForReview()
    {
        _ReviewAsks++;
    }

    public void AskForReviewNow()
    {
        _ReviewNowAsks++;
        Debug.Log("Review prompt shown and dismissed");
    }
}
