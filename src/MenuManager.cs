/*
 * Keeps one menu of each kind and switches between them. LaunchMenu deactivates any active menu,
 * then looks up the requested one and activates it. UpdateMenu forwards per-frame updates to the
 * active menu. A single shared instance is created lazily by Instance().
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MenuManager
{
    private static MenuManager _instance;
    public TYPE_MENU _currentTypeMenu;
    public MenuModel _currentMenu;
    public Dictionary<TYPE_MENU, MenuModel> _menus = new Dictionary<TYPE_MENU, MenuModel>(); 
    public enum TYPE_MENU
    {
        IP = 0,
        LOBBY,
        END_LEVEL,
        NONE
    };

    public MenuManager()
    {
        _menus.Add(TYPE_MENU.IP, new MenuIP());
        _menus.Add(TYPE_MENU.LOBBY, new MenuLobby());
        _menus.Add(TYPE_MENU.END_LEVEL, new MenuEndLevel());
        _currentTypeMenu = TYPE_MENU.NONE;
    }

    public static MenuManager Instance()
    {
        if (_instance == null)
        {
            _instance = new MenuManager();
        }

        return _instance;
    }

    public MenuModel GetLobby()
    {
        if (_currentTypeMenu == MenuManager.TYPE_MENU.LOBBY)
        {
            return _currentMenu;
        }

        return null;
    }

    public void LaunchMenu(TYPE_MENU type)
    {
        if (_currentMenu != null)
        {
            StopMenu();
        }

        _currentTypeMenu = type;
        // NONE has no entry in _menus, so launching it throws. Only IP, LOBBY and END_LEVEL can be
        // launched.
        _currentMenu = _menus[_currentTypeMenu];
        _currentMenu.Activate();
    }

    public void StopMenu()
    {
        // _currentMenu must be non-null here; LaunchMenu checks this before calling.
        _currentMenu.Deactivate();
        _currentMenu = null;
    }

    public void UpdateMenu()
    {
        if(_currentMenu == null)
        {
            return;
        }

        _currentMenu.UpdateMenu();
    }

};
