using UnityEngine;

public static class InvisibleWall 
{

    /// <summary>
    /// Wall must be assigned before SetWall is called.
    /// </summary>
    public static GameObject Wall;
  /// <summary>
  /// Se SetWall true mostra il muro, false scompare
  /// </summary>
  /// <param name="state"></param>
	public static void SetWall(bool state)
    {
        Wall.SetActive(state);
    }
}
