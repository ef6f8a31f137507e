/*
 * Conflict callback that receives a resolver plus the metadata and bytes of both the original and
 * the unmerged save.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
	public delegate void ConflictCallback(
		IConflictResolver resolver,
		ISavedGameMetadata original,
		byte[] originalData,
		ISavedGameMetadata unmerged,
		byte[] unmergedData);
}
