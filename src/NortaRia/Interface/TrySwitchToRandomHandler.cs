namespace NortaRia.Interface
{
    /// <summary>Делегат для попытки случайного переключения по маске.</summary>
    public delegate bool TrySwitchToRandomHandler(string oldName, string mask, out string name);
}
