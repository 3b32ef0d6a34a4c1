using UnityEngine;

public class GMCommand : MonoBehaviour {
    public UIInput inputField;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 发送字符串
    /// </summary>
    public void EnterMeg() {
        string msg = inputField.label.text;
        CSProtoData.CheatRequest tempData = new CSProtoData.CheatRequest();
        tempData.action = msg;
        // The request carries the current player's id, so the command is tied to whoever is logged
        // in.
        tempData.pid = Game.GetInstance().Pid;

        short cmd = 200;

        GameServerNetProcess.GetInstance().SendNetMessage<CSProtoData.CheatRequest>(cmd, tempData);
    }

    /// <summary>
    /// 关闭GM界面
    /// </summary>
    public void Close() {
        // Deactivates instead of destroying, so the panel keeps its input field and can be
        // reopened.
        gameObject.SetActive(false);
    }

}
