using UnityEngine;

/// <summary>
/// SingletonMonoBehaviourと同じ仕組み（別名で参照される）
/// </summary>
public abstract class SingletonCustom<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour {
}
