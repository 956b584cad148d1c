/*
 * Shows a floating score label that rises 2 units and fades out over 2 s, then destroys itself.
 * setScore colours positive values yellow and negative values red, and a score of zero leaves the
 * text empty.
 */
using UnityEngine;

public class Points:MonoBehaviour{
	
	public SpriteText SpriteText;
	
	public void setScore(int iScore){
		
		SpriteText.text = string.Empty;
		
		if(iScore > 0){
			SpriteText.Text = Color.yellow + string.Empty + iScore;
		}
		else if(iScore < 0){
			SpriteText.Text = Color.red + string.Empty + iScore;
		}
	}
	
	public void Start(){
		iTween.MoveBy(this.gameObject,iTween.Hash("y",2f,"time",2f,"onComplete","FinishTween","onCompleteTarget",gameObject));
		iTween.FadeTo(this.gameObject,iTween.Hash("alpha",0f,"time",2f));
	}
	
	public void FinishTween(){
		Destroy(this.gameObject);
	}
	
}
