/*
 * Generic MonoBehaviour singleton. Instance returns the cached component, otherwise finds one in
 * the scene, otherwise creates a new GameObject carrying it and logs a warning. Awake claims the
 * slot for the first instance and removes any later duplicate.
 */
using UnityEngine;
using BaseComponents.SceneBuilder;

namespace BaseComponents.Singleton
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance != null)
                    return instance;

                instance = FindObjectOfType(typeof(T)) as T;

                if (instance != null)
                    return instance;
                else
                {
                    Debug.LogWarning($"Создание синглтона {typeof(T)} при первом обращении");
                    instance = new GameObject($"{typeof(T)}Temp", typeof(T)).GetComponent<T>();
                    return instance;
                }
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
            else
            {
                if (instance != this)
                {
                    Debug.LogError("На сцене уже существует другой экземпляр типа " + this.GetType() + ", он будет удален");
                    // Only the duplicate component is removed; its GameObject stays.
                    DestroyImmediate(this);
                }
            }
        }

        private void OnApplicationQuit()
        {
            // Clears the static reference on quit, so a later access finds or creates a fresh
            // instance.
            instance = null;
        }
    }
}
