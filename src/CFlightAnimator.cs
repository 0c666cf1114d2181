using UnityEngine;

// Sits on the flight prefab: flies the text of a pressed key to its letter slot.
public class CFlightAnimator : MonoBehaviour
{
    public void Fly(GameObject flyer, GameObject target, float time)
    {
        StartCoroutine(CAnimator.Move(flyer, target, time, () => true));
    }
}
