/// <summary>
/// What stands on each level's board, a line a row and a character a column (0 to 5). The first
/// line is the row just ahead of the knight's start row, each next line one row farther; the
/// finish rows come right after the last line. p pawn, b bishop, k king, o bomb, x crack,
/// c horseshoe, s sword, i ice, K key, C chest, . nothing. Levels past the list have no layout.
/// </summary>
public static class LevelLayouts
{
    static readonly string[][] Levels =
    {
        // 1: horseshoes, key and chest
        new[] { "......", "....c.", "......", "...K..", "......", "....c.", "......", "...C..", "......" },
        // 2: pawns
        new[] { "......", "....c.", "......", "......", "...p..", "..K...", "......", "......", ".c....", "....C.", "......" },
        // 3: capture
        new[] { "......", "....c.", "......", "......", "...p..", "..K...", "......", "c.....", ".....p", "....C.", "..c...", "......" },
        // 4: bishops
        new[] { "......", "......", "......", "c.....", "......", "..K...", "......", ".....b", "......", "....C.", "......", "......" },
        // 5: pawns ahead, a bomb
        new[] { "......", "......", "...p..", "......", "p.....", "..K...", "....o.", "......", ".p....", "....C.", "...p..", "......" },
        // 6: horseshoes, a bomb
        new[] { "......", "....c.", "......", "...c..", "p.....", "..K...", ".....o", "...c..", "......", "c...C.", "......", "...p.." },
        // 7: cracks
        new[] { "......", "....c.", "......", "...x..", "......", "......", ".....o", "..pK..", "......", "....C.", "......", "......" },
        // 8: the sword
        new[] { "......", "....s.", "......", "pppp..", ".....p", "..K...", "......", "......", "......", "....C.", "......", "......" },
        // 9: the king
        new[] { "......", "......", "......", "......", "......", "..K...", "k.....", "......", "....p.", "....C.", "..c...", "......" },
        // 10: pawns, bishops and a king
        new[] { "......", "......", "......", "p.....", "....b.", "..K...", "..k...", "......", ".b..p.", "....C.", "...c..", "......" },
        // 11: the ice
        new[] { "......", "....i.", "......", "..p.c.", "k.....", "..K...", "c....c", "......", "..c...", "....C.", ".c....", "......" },
        // 12: a king and a crack
        new[] { "......", "....c.", "......", "...x..", "......", "..K...", "......", ".k....", "......", "....C.", "......", "......" },
    };

    public static string[] Get(int aLevel)
    {
        return aLevel < Levels.Length ? Levels[aLevel] : null;
    }
}
