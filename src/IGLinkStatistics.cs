/*
 * Reporting contract for new-user and payment events, keyed by game user and market.
 */
using UnityEngine;

public interface IGLinkStatistics {

    void sendNewUser(string gameUserId, string market);

    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);

}
