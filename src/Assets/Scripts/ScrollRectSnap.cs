/*
 * Keeps one of a row of buttons snapped to a center marker, along either the vertical or the
 * horizontal axis. Start can build the buttons from a template. ResetPosition then lays them out,
 * measures their spacing and sets the wrap threshold. Each Update measures every button's offset
 * from center and, when infinite scrolling, wraps far buttons to the other end. It then picks a
 * target (the auto-scroll index or the nearest button), eases the panel toward it and gives only
 * that button the highlighted style. The drag handlers set dragging, which holds auto-advance, and
 * other scripts read currentAutoScrollIndex and the end-signal flags.
 */
namespace Assets.Scripts
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;

	public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
	    public bool debugMessages = false;

		/// <summary>
		/// One-based: ResetPosition offsets the panel by (startButton - 1) spacings. For example, 3
		/// with a spacing of 200 gives y 400 when vertical or x -400 when horizontal.
		/// </summary>
		public int startButton = 1;

		public RectTransform displayPanel;
		public RectTransform panel;

		/// <summary>
		/// When above zero, Start replaces bttn with this many buttons: DynamicButton itself plus
		/// clones named and labelled from DynamicCountStart + 1 upward. For example, start 5 and
		/// count 3 give DynamicButton, "6" and "7".
		/// </summary>
		public int BttnCount;
		public int DynamicCountStart;
		public Button DynamicButton;

		/// <summary>
		/// Ordered along the scroll axis; ResetPosition measures spacing from entries 0 and 1, so
		/// there must be at least two.
		/// </summary>
		public Button[] bttn;

		/// <summary>
		/// Indexed by the current button whenever image is set, so it needs one entry per button.
		/// </summary>
		public bool[] showImage;

		/// <summary>
		/// Only toggled when its length matches bttn; then just the entry at the current index is
		/// active.
		/// </summary>
		public Button[] clickButton;

		public RectTransform center;

		public int minFontSize = 50;
		public int maxFontSize = 100;
		/// <summary>
		/// When above zero, ResetPosition lays the buttons out at this spacing; otherwise their
		/// existing positions are kept and the spacing is measured.
		/// </summary>
		public int buttonDistance;

		/// <summary>
		/// onscreenHeight goes to the current button's sizeDelta.y and offscreenHeight to all the
		/// others; zero or less leaves heights unchanged.
		/// </summary>
		public int onscreenHeight;
		public int offscreenHeight;
		
		/// <summary>
		/// Set by ResetPosition and cleared at the end of the next Update, so the forced wrap of
		/// the last button happens on one frame only.
		/// </summary>
		private bool resetUpdateEvent = false;
		
		/// <summary>
		/// The panel's world position on the scroll axis at the end of the previous Update;
		/// comparing it with the current one gives the scroll direction for wrapping.
		/// </summary>
		private float panelPrevious;
		/// <summary>
		/// Per button: distReposition holds center minus button on the scroll axis, and distance
		/// holds its absolute value.
		/// </summary>
		private float[] distance;
		private float[] distReposition;

		private bool dragging = false;

		/// <summary>
		/// Measured spacing between the first two buttons; the wrap step is this times the number
		/// of active buttons.
		/// </summary>
		private int bttnDistance;
		/// <summary>
		/// World-space offset from center beyond which a button is wrapped to the other end of the
		/// row.
		/// </summary>
		private float infiniteScrollDist;
		private int minButtonNum;
		public bool verticalScroll;
		public bool enlargeText;
		public bool infiniteScroll;

		public bool autoScroll;
		public bool autoScrollColor;
		public Color autoScrollInactiveColor;
		public Color autoScrollActiveColor;
		public bool stopWhenEndAutoScroll;
		
		public bool autoScrollVibrateNearEnd;
		
		/// <summary>
		/// Seconds each button stays centered before auto-scroll advances.
		/// </summary>
		public float scrollTimer = 1.0f;
		private int autoScrollIndex = 0;
		private float autoCounter = 0.0f;
		/// <summary>
		/// Counts down while positive, and Update calls Handheld.Vibrate on every frame until it
		/// runs out.
		/// </summary>
		float vibrateTimer;

		public string prefix;

		public Text text;

		public Image image;

		/// <summary>
		/// Set through SetPause; it stops auto-advance, but the panel still eases toward the
		/// target.
		/// </summary>
		[HideInInspector]
		public bool paused;

		/// <summary>
		/// Raised when auto-scroll sits on the last button, stopWhenEndAutoScroll is on and
		/// autoScrollEndHandled is false. Reset clears both flags, and this script never sets
		/// autoScrollEndHandled to true.
		/// </summary>
		[HideInInspector]
		public bool autoScrollEndSignal;

		[HideInInspector]
		public bool autoScrollEndHandled;

		/// <summary>
		/// Index of the button being centered this frame, rewritten on every Update.
		/// </summary>
		[HideInInspector]
		public int currentAutoScrollIndex;

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset.
        /// </summary>
        public void Reset()
	    {
	        // Default value
	        Reset(0);
	    }

	    /// <summary>
	    /// Jumps the panel straight to a button without easing, and zeroes the auto timer so the
	    /// next advance waits a full scrollTimer. The target is the negated anchored coordinate of
	    /// the button, the same one Update eases toward; for example, a vertical button at y -300
	    /// puts the panel at y 300.
	    /// </summary>
	    public void Reset(int index)
	    {
            if (debugMessages) Debug.Log("Reset triggered: " + index);
	        autoScrollEndSignal = false;
	        autoScrollEndHandled = false;
			currentAutoScrollIndex = autoScrollIndex = index;
			
			autoCounter = 0.0f;
			
		    Vector2 newPanelPos;
			if (verticalScroll)
			{
				newPanelPos = new Vector2(panel.anchoredPosition.x, -bttn[autoScrollIndex].GetComponent<RectTransform>().anchoredPosition.y);
			}
			else
			{
				newPanelPos = new Vector2(-bttn[autoScrollIndex].GetComponent<RectTransform>().anchoredPosition.x, panel.anchoredPosition.y);
			}
			
			panel.anchoredPosition = newPanelPos;
	    }

		/// <summary>
		/// Reads entries 0, 1 and the last, so bttn must already be final. Horizontal example:
		/// buttonDistance 200 places the buttons at x 0, 200, 400 and so on, bttnDistance becomes
		/// 200, and the panel starts at x -(startButton - 1) × 200.
		/// </summary>
		public void ResetPosition()
		{
			if (verticalScroll)
			{
				if (buttonDistance > 0)
				{
					for (int i = 0; i < bttn.Length; i++)
					{
						bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -i*buttonDistance);
					}
				}

				bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.y - bttn[0].GetComponent<RectTransform>().anchoredPosition.y);
				panel.anchoredPosition = new Vector2(0, (startButton-1) * bttnDistance);
				infiniteScrollDist = System.Math.Abs(center.GetComponent<RectTransform>().position.y - bttn[bttn.Length - 1].GetComponent<RectTransform>().position.y);
			}
			else
			{
				if (buttonDistance > 0)
				{
					for (int i = 0; i < bttn.Length; i++)
					{
						bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i*buttonDistance, 0);
					}
				}

				bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
				panel.anchoredPosition = new Vector2((startButton-1) * -bttnDistance, 0);
				// The horizontal threshold adds half a spacing (integer division) inside the
				// absolute value; the vertical branch does not.
				infiniteScrollDist = System.Math.Abs(center.GetComponent<RectTransform>().position.x - bttn[bttn.Length - 1].GetComponent<RectTransform>().position.x + buttonDistance/2);
			}
			
			resetUpdateEvent = true;
		}

		/// <summary>
		/// Pausing hides every button except the auto-scroll one, and unpausing shows them all.
		/// Hidden buttons drop out of Update's active count, which shortens the wrap step.
		/// </summary>
		public void SetPause(bool pause)
		{
			paused = pause;
			for (int i = 0; i < bttn.Length; i++)
			{
				bttn[i].gameObject.SetActive(pause == false || (autoScrollIndex == i));
			}
		}

        /// <summary>
        /// The buttons must exist before the distance arrays are sized and ResetPosition runs,
        /// because both depend on bttn.
        /// </summary>
        private void Start()
		{
            if (BttnCount > 0)
			{
				if (debugMessages) Debug.Log("Dynamically create objects.");
				bttn = new Button[BttnCount];

				bttn[0] = DynamicButton;

				for(int i = 0; i < BttnCount - 1; ++i){
					Button tempButton = Button.Instantiate(DynamicButton);
					// Passing false keeps the clone's local layout values instead of its world
					// position.
					tempButton.transform.SetParent(panel, false);

					string nameOfObject = (DynamicCountStart + i + 1).ToString();
					tempButton.name = nameOfObject;

					Text tempText = tempButton.GetComponentInChildren<Text>();
					if (tempText != null) {
						tempText.text = nameOfObject;
					}

					bttn[i+1] = tempButton;
				}
			}

			distance = new float[bttn.Length];
			distReposition = new float[bttn.Length];

			ResetPosition();
			
			if (debugMessages) Debug.Log("ScrollRect Start: " + panel.anchoredPosition);
		}

		private void Update()
		{
			// Resizing keeps the per-button arrays in step if bttn is replaced after Start.
			if (distance.Length != bttn.Length)
			{
				Array.Resize(ref distance, bttn.Length);
			}
			
			if (distReposition.Length != bttn.Length)
			{
				Array.Resize(ref distReposition, bttn.Length);
			}
			
			// Fallback vibration, used when Vibration.HasVibrator returned false.
			if (vibrateTimer > 0.0f)
			{
				vibrateTimer -= Time.deltaTime;
				Handheld.Vibrate();
			}

			float panelPosition = verticalScroll ? panel.position.y : panel.position.x;
			int activeButtonCount = 0;
			// The wrap step is active count × spacing, so a wrapped button lands one spacing past
			// the far end of the row. For example, 5 active buttons at a spacing of 200 move a
			// button by 1000.
			foreach (Button t in bttn)
			{
				if (t.gameObject.activeSelf)
					++activeButtonCount;
			}

			for (int i = 0; i < bttn.Length; i++)
			{
				if (verticalScroll)
				{
					// Positive when the button is below the center (vertical) or left of it
					// (horizontal).
					distReposition[i] = center.GetComponent<RectTransform>().position.y - bttn[i].GetComponent<RectTransform>().position.y;
				}
				else
				{
					distReposition[i] = center.GetComponent<RectTransform> ().position.x - bttn [i].GetComponent<RectTransform> ().position.x;
				}
				
				distance [i] = Mathf.Abs (distReposition [i]);
				
				if (infiniteScroll) {
					
				
					bool resetEvent = resetUpdateEvent && i == (bttn.Length - 1);
					bool autoScrollTrigger = autoScroll && !dragging;
                    
					// Forward wrap: runs while auto-scrolling without a drag, or while the panel
					// moves toward lower coordinates. A button farther than the threshold below or
					// left of center then moves up or right by the wrap step. Auto-scroll lowers
					// the threshold by 100, so buttons wrap sooner.
					if (autoScrollTrigger || panelPosition < panelPrevious) {
						float negInfiniteDist = infiniteScrollDist;
						
						if (autoScrollTrigger)
						{
							negInfiniteDist -= 100;
						}
						
						if (distReposition[i] > negInfiniteDist) {
							Vector2 newPos;

							float curX = bttn [i].GetComponent<RectTransform> ().anchoredPosition.x;
							float curY = bttn [i].GetComponent<RectTransform> ().anchoredPosition.y;
					
							if (verticalScroll)
							{
								newPos = new Vector2(curX, curY + (activeButtonCount * bttnDistance));
							}
							else
							{
								newPos = new Vector2 (curX + (activeButtonCount * bttnDistance), curY);
							}

							bttn [i].GetComponent<RectTransform> ().anchoredPosition = newPos;

							if (debugMessages) Debug.Log ("Wrap positive now at " + i + ": " + distReposition [i]);
						}
					}

					// Backward wrap: a button farther than the threshold above or right of center
					// moves down or left, and the last button is also forced back once after
					// ResetPosition. With startButton 1, all n buttons active and spacing d, the
					// last button moves from (n - 1)·d to -d, one spacing before the first.
					if (resetEvent || ((panelPosition > panelPrevious) && (distReposition [i] < -infiniteScrollDist))) {
						Vector2 newPos;

						float curX = bttn [i].GetComponent<RectTransform> ().anchoredPosition.x;
						float curY = bttn [i].GetComponent<RectTransform> ().anchoredPosition.y;
					
						if (verticalScroll)
						{
							newPos = new Vector2(curX, curY - (activeButtonCount * bttnDistance));
						}
						else
						{
							newPos = new Vector2 (curX - (activeButtonCount * bttnDistance), curY);
						}

						bttn [i].GetComponent<RectTransform> ().anchoredPosition = newPos;

						if (debugMessages) Debug.Log ("Wrap negative now at " + i + ": " + distReposition [i]);
					}
				}
			}
			
			resetUpdateEvent = false;

			minButtonNum = 0;

			// The strict comparison keeps the lower index on a tie.
			for (int a = 1; a < bttn.Length; a++)
			{
				if (System.Math.Abs(distance[a]) < distance[minButtonNum])
				{
					minButtonNum = a;
				}
			}

			if (autoScroll && !paused) {
			
				// While dragging, the timer stays at zero and the auto index follows the nearest
				// button, so auto-advance resumes from where the drag ended.
				if (dragging) {
					autoCounter = 0.0f;
					autoScrollIndex = minButtonNum;
				} else {
					autoCounter += Time.deltaTime;

					if (autoCounter > scrollTimer) {
						// Subtracting instead of zeroing keeps the cadence steady when a frame
						// overshoots.
						autoCounter -= scrollTimer;

						if (autoScrollIndex < bttn.Length-1) {
							autoScrollIndex += 1;
							
							if (displayPanel != null && displayPanel.gameObject.activeSelf && autoScrollVibrateNearEnd)
							{
								// Only the last three indices count as near the end; for example,
								// 7, 8 and 9 out of ten buttons.
								if (autoScrollIndex > (bttn.Length - 4))
								{
									if (Vibration.HasVibrator())
									{
										Vibration.Vibrate(200);
									}
									else
									{
										vibrateTimer = 0.2f;
									}
								}
							}
						} else {
							// With stopping on, the index stays on the last button and the signal
							// is raised on each timer tick until the end is marked handled;
							// otherwise auto-scroll restarts at 0.
							if (stopWhenEndAutoScroll) {
								if (debugMessages) Debug.Log("AutoScroll at the end, signal");
								if (autoScrollEndHandled == false) {
									if (debugMessages) Debug.Log("AutoScroll at the end and not yet handled");
									autoScrollEndSignal = true;
								}
							}
							else
							{
								autoScrollIndex = 0;
							}
						}
					}

				}
			}

		    // Every button gets the default style first and the current one is restyled below, so
		    // only the current button keeps the active style.
		    foreach (Button t in bttn)
		    {
		        Shadow s = t.GetComponent<Shadow>();
		        if (s)
		            s.enabled = true;

		        if (offscreenHeight > 0)
		        {
                    RectTransform panelRectTransform = t.GetComponent<RectTransform>();
		            panelRectTransform.sizeDelta = new Vector2(panelRectTransform.sizeDelta.x, offscreenHeight);
		        }

		        if (enlargeText)
		            t.GetComponentInChildren<Text>().fontSize = minFontSize;
		        
		        if (autoScroll && autoScrollColor)
		            t.GetComponentInChildren<Text>().color = autoScrollInactiveColor;
			}

			currentAutoScrollIndex = autoScroll ? autoScrollIndex : minButtonNum;

		    // Clamps the upper end so the indexing below stays inside bttn.
		    if (currentAutoScrollIndex >= bttn.Length)
		    {
		        currentAutoScrollIndex = bttn.Length - 1;
		    }

			// Eases toward the same negated anchored coordinate that Reset jumps to.
			if (verticalScroll) {
				LerpToBttn(-bttn[currentAutoScrollIndex].GetComponent<RectTransform>().anchoredPosition.y);
			} else {
				LerpToBttn(-bttn[currentAutoScrollIndex].GetComponent<RectTransform>().anchoredPosition.x);
			}

            Shadow bs = bttn[currentAutoScrollIndex].GetComponent<Shadow>();
			if (bs)
				bs.enabled = false;

            if (onscreenHeight > 0)
			{
				RectTransform panelRectTransform = bttn[currentAutoScrollIndex].GetComponent<RectTransform>();
				panelRectTransform.sizeDelta = new Vector2(panelRectTransform.sizeDelta.x, onscreenHeight);
			}

			if (enlargeText)
	            bttn[currentAutoScrollIndex].GetComponentInChildren<Text>().fontSize = maxFontSize;
			
			if (autoScroll && autoScrollColor)
	            bttn[currentAutoScrollIndex].GetComponentInChildren<Text>().color = autoScrollActiveColor;
			
			if (clickButton != null && clickButton.Length == bttn.Length) {
				for (int i = 0; i < clickButton.Length; ++i) {
					bool active = (i == currentAutoScrollIndex);
					
					clickButton[i].gameObject.SetActive(active);
				}
			}
			if (text != null)
				text.text = prefix + bttn[currentAutoScrollIndex].name;
			if (image != null)
				image.gameObject.SetActive(showImage[currentAutoScrollIndex]);

			// Stored after this frame's easing, so next frame's direction test only sees movement
			// made in between.
			panelPrevious = verticalScroll ? panel.position.y : panel.position.x;
		}

		/// <summary>
		/// Exponential ease: each frame covers deltaTime × 5 of the remaining gap. At 60 fps that
		/// is about 8%, so a gap of 300 shrinks by 25. Mathf.Lerp clamps t at 1, so frames of 0.2 s
		/// or longer land exactly on the target.
		/// </summary>
		private void LerpToBttn(float position)
		{
			float newAxisPosition;
			Vector2 newPosition;
            
			if (verticalScroll) {
				
                newAxisPosition = Mathf.Lerp(panel.anchoredPosition.y, position, Time.deltaTime * 5f);
				newPosition = new Vector2(panel.anchoredPosition.x, newAxisPosition);
			} else {
				
				newAxisPosition = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f);
				newPosition = new Vector2(newAxisPosition, panel.anchoredPosition.y);
			}
			
			panel.anchoredPosition = newPosition;
		}

        /// <summary>
        /// Unity calls this when the RectTransform's dimensions change; it only logs.
        /// </summary>
        protected void OnRectTransformDimensionsChange()
        {
            if (debugMessages) Debug.Log("Orientation event fired!");
        }
        
        /// <summary>
        /// Setting dragging suspends auto-advance and the auto-scroll forward-wrap trigger until
        /// OnEndDrag clears it.
        /// </summary>
        public void OnBeginDrag(PointerEventData pointer)
		{
			if (debugMessages) Debug.Log("Start Drag");
			dragging = true;
        }

	    public void OnEndDrag(PointerEventData pointer)
		{
			if (debugMessages) Debug.Log("End Drag");
			dragging = false;
		}
	}
}
