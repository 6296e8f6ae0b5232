using UnityEngine;

/// <summary>
/// A hittable body part of an animal, on a collider of the AnimalBody layer.
/// </summary>
public class PartsCollider : MonoBehaviour
{
    private AnimalAi _animalAi;

    /// <summary> 部位所属的动物（在父节点中查找） </summary>
    public AnimalAi AnimalAi
    {
        get
        {
            for (Transform tran = transform; _animalAi == null && tran != null; tran = tran.parent)
            {
                _animalAi = tran.GetComponent<AnimalAi>();
            }
            return _animalAi;
        }
    }
}
