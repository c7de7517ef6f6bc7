using UnityEngine;
using DG.Tweening;

public class ReactMakeTranparent : MonoBehaviour, IReaction
{
    public int tapIndex;
    public bool isReversable;
    public float duration;
    private MeshRenderer meshRenderer;
    public Material transpMaterial;
    // Start is called before the first frame update
    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        transpMaterial = new Material(transpMaterial);
       transpMaterial.color = Color.red;
    }

    public void React(int tap)
    {
        // Fires on tapIndex, and on the following tap as well when isReversable; both paths apply
        // the same effect rather than undoing it.
        if (tap == tapIndex)
        {
            MakeTransparent();
        }
        else if (isReversable && tap == tapIndex + 1)
        {
            MakeTransparent();
        }
    }


    /// <summary>
    /// Replaces every material slot on the renderer with this object's copy of transpMaterial and
    /// fades that copy.
    /// </summary>
    void MakeTransparent()
    {
        Debug.Log("Changing materials");
        Material[] mats = meshRenderer.materials;
        for(int i = 0; i < mats.Length; i++)
        {
            mats[i] = transpMaterial;
        }
        meshRenderer.materials = mats;
       transpMaterial.DOFade(0, duration).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// Reports the highest tap this reaction answers to, one past tapIndex when it also reacts to
    /// the following tap.
    /// </summary>
    public int GetMaxTapIndex()
    {
        return isReversable ? tapIndex + 1 : tapIndex;
    }

    public bool IsBlockingNextTap()
    {
        return false;
    }
}
