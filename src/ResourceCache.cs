/// <summary>
/// One static Hashtable shared process-wide; null until something assigns it.
/// </summary>
internal class ResourceCache {
	internal static System.Collections.Hashtable Entries;
}
