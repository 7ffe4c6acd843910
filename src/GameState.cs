/// <summary>
/// Three game phases; an unset GameState field defaults to MainMenu, value 0.
/// </summary>
public enum GameState {MainMenu,InGame,GameOver}
