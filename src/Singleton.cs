using UnityEngine;



/// <summary>

/// Class T needs a default construction funciton with public permission.

/// Inherit this to create Normal Singleton Class.

/// </summary>

/// <typeparam name="T"></typeparam>

public abstract class Singleton<T>

	where T: Singleton<T>, new()

{



    public static T Instance

    {

        get {
            // Lock and null check together so only one T is built and Init runs once.
            lock (_sysLock)
            {
                if (_instance == null)
                {
                    _instance = new T();
                    // Init runs inside the lock, so an Init that reads Instance re-enters the lock
                    // on the same thread and gets the already-assigned object.
                    _instance.Init();
                }
                return _instance;
            }
        }

    }



	/// <summary>

	/// Call it when you need to initialize this singleton.

	/// </summary>

	protected abstract void Init();

	

	/// <summary>

	/// Call it if you need to uninitialize this singleton.

	/// </summary>

	protected abstract void UnInit();

    public virtual void Dispose()
    {
        UnInit();
    }





    private static T _instance = default(T);



    private static object _sysLock = new object();

}
