using UnityEngine;



/// <summary>

/// Class T needs True Singleton Class.

/// Inherit this to create MonoBehaviour Singleton Class.

/// </summary>

/// <typeparam name="T"></typeparam>

public abstract class MonoSingleton<T> : MonoBehaviour

    where T: MonoSingleton<T>

{

    /// <summary>
    /// Holds the live component; Unity's overloaded == treats a destroyed component as null, so a
    /// destroyed instance is recreated on next access.
    /// </summary>
    private static T _instance = default(T);



    public static T Instance

    {

        get

        {

            if (_instance == null)

            {

                lock (_sysLock)

                {

                    // Created lazily on first access when none is in the scene; _name is never
                    // assigned, so the name is set on the next line. Awake runs Init as the
                    // component is added.
                    _instance = new GameObject(_name, typeof(T)).GetComponent<T>();

                    _instance.name = string.Format("[{0}]",typeof(T));

                }

            }

            return _instance;

        }

    }



    private void Awake()

    {

        if (_instance == null)

        {

            lock (_sysLock)

            {

                _instance = this as T;

                _instance.Init();

            }

        }

        else

        {

            // Destroys only the duplicate component, leaving its GameObject alive.
            Destroy(this);

        }

    }



    private void OnDestroy()

    {

        // A destroyed duplicate also reaches here and leaves the shared instance alone.
        if (_instance == this)

        {

            UnInit();

            _instance = null;

        }

    }



    /// <summary>
    /// UnInit can run twice when quit is followed by OnDestroy.
    /// </summary>
    private void OnApplicationQuit()

    {

        UnInit();

        _instance = null;

    }



    /// <summary>

    /// Call it when you need to initialize this singleton.

    /// </summary>

    protected abstract void Init();



    /// <summary>

    /// Call it if you need to uninitialize this singleton.

    /// </summary>

    protected abstract void UnInit();



    private static string _name;



    private static object _sysLock = new object();

}
