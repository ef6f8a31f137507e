using System.Collections.Generic;

namespace TorroVel
{
	/// <summary>
	/// This is a string-keyed value store; Keys lists every name usable with Get, Remove and
	/// Contains.
	/// </summary>
	public interface IPersistence
	{
		/// <summary>
		/// Gets the specified value and returns the default value if the specified value does not exist
		/// </summary>
		/// <param name="name">The name of the variable</param>
		/// <param name="def">The default value to return if the specified value does not exist</param>
		/// <returns>The stored value, or the default value</returns>
		T Get<T>(string name, T def);

		/// <summary>
		/// Store a reprosentation of the specified object
		/// </summary>
		/// <param name="name">The name of the variable</param>
		/// <param name="value">The object to store</param>
		/// <returns>True on success</returns>
		bool Put(string name, object value);

		/// <summary>
		/// It takes the same inputs as Put but returns nothing, so a failure can only surface as a
		/// thrown exception.
		/// </summary>
		void PutWithException(string name, object value);
		
		/// <summary>
		/// Removes a specified entry
		/// </summary>
		/// <param name="name">The name of the entry to remove</param>
		/// <returns>true if the entry was removed</returns>
		bool Remove(string name);

		/// <summary>
		/// Check if the specified object exist in peristence
		/// </summary>
		/// <param name="name">The name of the entry to look for</param>
		/// <returns>true if the entry was found</returns>
		bool Contains(string name);

		/// <summary>
		/// Gets a list of all keys in the persistence collection
		/// </summary>
		/// <returns>A list of keys in this persistence</returns>
		IList<string> Keys();
	}

}
