using UnityEngine;

/*
 * 객체 풀 스크립팅, 오브젝트 풀과 함께 사용됨
 */
public class PooledObject : MonoBehaviour 
{
    [System.NonSerialized]
    ObjectPool poolInstanceForPrefab;
    
    /*
    * generic 방식으로 풀 객체에 요청하는 메서드
    * 처음으로 호출 되었을때 prefab은 필요한 ObjectPool 인트턴스만 얻는다
    */
    public T GetPooledInstance<T>() where T  : PooledObject
    {
        // Called on the prefab; its pool is looked up once and then cached.
        if(!poolInstanceForPrefab)
        {
            poolInstanceForPrefab = ObjectPool.GetPool(this);
        }
        return (T) poolInstanceForPrefab.GetObject();
    }
    
    public ObjectPool Pool { get;set; }
    
    // 관련된 객체 풀에 자신을 반환
    public virtual void ReturnToPool()
    {
        // Objects not made by a pool are destroyed instead.
        if(Pool)
        {
            Pool.AddObject(this);
        }
        else
        {
            Destroy(gameObject);
        }
        
    }	
}
