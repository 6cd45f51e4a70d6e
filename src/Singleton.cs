/*
 * Gives each MonoBehaviour type T a static accessor that searches the scene once and then reuses
 * the cached result.
 */
using UnityEngine;

public class Singleton<T> :MonoBehaviour where T : MonoBehaviour  {
    
        private static T _instance;

        public static T Instance
        {
            get
            {
                if(_instance!=null)
                {
                return _instance;
            }
            _instance = (T)FindObjectOfType(typeof(T));
         
            return _instance;
            }
        }
    }
