/// <summary>
/// A plain controller of which there is one: Instance is made on first use.
/// </summary>
public class ControlsBase<T> where T : class, new()
{
	private static T m_Instance;

	public static T Instance {
		get {
			if (m_Instance == null) {
				m_Instance = new T ();
			}
			return m_Instance;
		}
	}
}
