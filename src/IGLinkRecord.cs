/*
 * Two-call contract that starts and stops a recording.
 */
using UnityEngine;

public interface IGLinkRecord {

    void startRecord();

    void stopRecord();

}
