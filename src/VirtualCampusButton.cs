/*
 * Button whose click opens a fixed web address through Application.OpenURL.
 */
using UnityEngine;

public class VirtualCampusButton : UIButton {

    protected override void OnClick() {
        Application.OpenURL("http://www.learning-portal.example/portal/");
    }

}
