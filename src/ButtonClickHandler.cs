/*
 * Logs each button click and passes one experience point to the shared ExperienceManager instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickHandler : MonoBehaviour
{
    // 添加一个公共方法，该方法将在按钮点击时被调用
    public void OnButtonClick()
    {
        Debug.Log("按钮被点击！");

        // 设置要增加的经验值，你可以根据需要修改这个值
        int experienceToAdd = 1;

        // 触发经验变化事件
        ExperienceManager.Instance.AddExperience(experienceToAdd);
    }
}
