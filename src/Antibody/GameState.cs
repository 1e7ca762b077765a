namespace Antibody
{
    /// <summary>
    /// The state of the game shared by the engine and the scene.
    /// state: 4 title screen, 0 main menu, 1 game, 5 pause menu, 6 game over
    /// </summary>
    class GameState
    {
        public static int grid_width = 16;
        public static int grid_height = 12;

        public int state = 4;
        public int level = 0, score = 0, lives = 0, combo_bonus = 0, shields = 0, flying = 0, dificulty = 0;
        public bool clear = false;
        public Character player = new Character(Character.TYPE_PLAYER);
    }
}
