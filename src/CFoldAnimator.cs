using System;
using System.Collections;
using UnityEngine;

// The fold between two levels: a screenshot of the old level is taken, the next one is built behind it,
// then the screenshot folds away.
public class CFoldAnimator : MonoBehaviour
{
    public event Action _OnDoneScreenshot;
    public event Action _OnCompleted;

    public float _FoldTime = 0.5f;

    public void StartFolding()
    {
        StartCoroutine(Fold());
    }

    // Started by name by CGameLogic.FoldInHorizontal. The screenshot is taken at the end of the frame.
    private IEnumerator TakeScreenshot()
    {
        yield return null;
        Application.CaptureScreenshot("fold.png");
        if (_OnDoneScreenshot != null)
        {
            _OnDoneScreenshot();
        }
    }

    private IEnumerator Fold()
    {
        yield return new WaitForSeconds(_FoldTime);
        if (_OnCompleted != null)
        {
            _OnCompleted();
        }
    }
}
