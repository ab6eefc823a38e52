/// <summary>
/// Creates a single shared T with its parameterless constructor on first Instance access; Release
/// clears it, so the next access builds a new one.
/// </summary>
public abstract class Singleton<T> where T : class,new()
{ 
    private static T m_instance ;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new T();
            }

            return m_instance;
        }
    }

    public static void Release()
    {
        if (m_instance != null)
        {
            m_instance = null;
        }
    }
}
