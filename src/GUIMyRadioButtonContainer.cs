/*
 * Group of check buttons in which checking one unchecks all the others.
 */
using System.Collections.Generic;

public class GUIMyRadioButtonContainer : GUIMyElementBase
{
	private List<GUIMyCheckButton> m_buttons = new List<GUIMyCheckButton>();
	
	public GUIMyRadioButtonContainer()
	{
	}
	
	public void Add(GUIMyCheckButton checkButton)
	{
		GUIMyButton.ButtonFunction funct = checkButton.function;
		// Clicking the checked button checks it again, so one stays selected; checking another
		// clears the rest and only then runs that button's original callback.
		checkButton.function = () => {
			if(!checkButton.IsChecked){
				checkButton.IsChecked = true;
			}else{
				foreach(GUIMyCheckButton button in m_buttons){
					if(checkButton != button){
						button.IsChecked = false;
					}
				}
				
				if(funct != null){
					funct();
				}
			}
		};
		m_buttons.Add(checkButton);
	}

	public override void Draw(GUIMyISoundHandler pSound)
	{
		foreach(GUIMyCheckButton button in m_buttons){
			button.Draw(pSound);
		}
	}
}
