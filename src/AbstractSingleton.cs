// Base of plain singletons: T Instance is created on first access as a new TImpl.
public abstract class AbstractSingleton<T, TImpl> where T : class where TImpl : T, new() {

    static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = new TImpl();
            }
            return instance;
        }
    }
}
