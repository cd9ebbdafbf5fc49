// Scene 0 is 0_Main and scene 1 TitleCard; the mini-games follow the menu.
public enum Scenes
{
    eMainMenu = 2
}
