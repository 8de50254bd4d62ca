/*
 * Login contract: credential setup, login, logout, login-state query and profile request.
 */
using UnityEngine;

public interface IGLinkNaverId {
    void init(string clientId, string clientSecret);
    void login();
    void logout();
    bool isLogin();
    void getProfile();
}
