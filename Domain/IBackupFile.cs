namespace Domain
{
    /// <summary>
    /// Data kept in a file with a backup copy, see GameDataService.SaveGameData.
    /// </summary>
    public interface IBackupFile
    {
    }
}
