/*
 * Reuses PooledObject instances through a pool, one host GameObject per prefab, kept alive across
 * scene loads. GetPool creates the host and stores the prefab. GetObject takes the most recently
 * returned inactive object, or instantiates a new one under the host. AddObject reparents,
 * deactivates and stores an object handed back, which PooledObject.ReturnToPool does when the
 * object's Pool is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    private PooledObject prefab;
    // 오브젝트 풀링의 핵심. 비활성화 된 녀석들이
    // 과연 이 리스트에 들어있다면 비활성화되어 있다
    private List<PooledObject> _AvailableObjects =  new  List<PooledObject>();
    /*
     * 풀 객체를 반환하는 메서드
     */
    public static ObjectPool GetPool(PooledObject prefab)
    {
        GameObject obj;
        ObjectPool pool;
        
        // 개체 중복 방지
        if(Application.isEditor)
        {
            obj = GameObject.Find(prefab.name + " Pool");
            if(obj != null)
            {
                pool = obj.GetComponent<ObjectPool>();
                if(pool != null)
                {
                    return pool;
                }   
            }
        }
        
        obj = new GameObject(prefab.name + " Pool");
        DontDestroyOnLoad(obj);
        
     	pool = obj.AddComponent<ObjectPool>();
        pool.prefab = prefab;
			    		
        return pool;
    }
    
    public void AddObject(PooledObject obj)
    {
        obj.transform.SetParent(transform, false);
        obj.gameObject.SetActive(false);
        _AvailableObjects.Add(obj);
    }
    
    public PooledObject GetObject()
    {
        
        // Reuse is last-in, first-out: the object returned most recently is reactivated first.
        int lastAvailableIndex = _AvailableObjects.Count - 1;
        PooledObject obj;
        if(lastAvailableIndex >= 0)
        {
            obj = _AvailableObjects[lastAvailableIndex];
            _AvailableObjects.RemoveAt(lastAvailableIndex);
            
            obj.gameObject.SetActive(true);
        }
        else
        {
            // A new instance stays out of the list until it is returned; setting Pool sends
            // ReturnToPool back to this pool instead of destroying the object.
            obj = Instantiate(prefab) as PooledObject;
            obj.transform.SetParent( gameObject.transform, false);
            obj.Pool = this;
        }
        
        return obj;
    }
}
