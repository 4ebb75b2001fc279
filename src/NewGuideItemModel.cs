/*
 * Shows the first child when the language is zh-CN and the second child for any other language,
 * then plays named animations on the shown child's Animator.
 */
using UnityEngine;

//新手引导动画item控制类
public class NewGuideItemModel : MonoBehaviour {
    private GameObject cn_obj;
    private GameObject en_obj;
    private GameObject currentObj;
    private Animator anim;

	void Start () {
		cn_obj=transform.GetChild(0).gameObject;
		en_obj=transform.GetChild(1).gameObject;
		cn_obj.SetActive(false);
		en_obj.SetActive(false);
		if(HESingleton<Localizatron>.Instance.GetCurrentLanguage().Equals("zh-CN")){
			cn_obj.SetActive(true);
			currentObj=cn_obj;
		}else{
			en_obj.SetActive(true);
			currentObj=en_obj;
		}
		anim =currentObj.GetComponent<Animator>();
	}
	
	// 播放函数
	public void PlayAnim (string name) {
		// Start must have run first, because anim is assigned there.
		anim.Play(name);
    }
	
}
