/// <summary>
/// Ascending: lists ordered by rank descending show the highest first.
/// </summary>
public enum ManagerRank
{
    Junior,
    Senior,
    Executive
}
