/*
 * Moves the page strip to follow GenericScroll's scroll position, scaled by one screen width per
 * page. When the current page changes, it shows or hides the next and back arrows. It also shows
 * that world's diamond total and gem in the counter.
 */
using UnityEngine;

public class MenuScroll : MonoBehaviour
{
		/// <summary>
		/// Equals the camera's world width, the same spacing MenuController uses between pages; it
		/// stays 0 until updateTabsDistance runs.
		/// </summary>
		private float _tabsDistance;

		private float _cameraWidth;
		private float _scrollPosition;
		private GenericScroll _genericScroll;
		int lastMenuPos;
		
		public GameObject nextArrow;
		public GameObject backArrow;

		void Awake ()
		{
				_genericScroll = GetComponent<GenericScroll> ();
				// lastMenuPos is read before setNumMenu. If that call moves menuPosition, the
				// first Update sees the change and refreshes the arrows and gems.
				lastMenuPos = _genericScroll.menuPosition;
		
				int numLevel = PlayerPrefs.GetInt ("LAST_LEVEL_PLAYED");
				// Opens on the last played level's world. With no saved key GetInt returns 0, and
				// (0 − 1) / 18 truncates to 0.
				int numMenu = (numLevel - 1) / 18;
		
				_genericScroll.setNumMenu (numMenu);
		}
		
		public void updateTabsDistance ()
		{
				_tabsDistance = Camera.main.orthographicSize * Screen.width / Screen.height * 2;
		}
		
		private void Start ()
		{
				updateArrows ();
				updateGems ();
		}
		
		private void Update ()
		{
				_scrollPosition = _genericScroll.scrollPosition;
		
				updatePosition ();
				if (lastMenuPos != _genericScroll.menuPosition) {
						lastMenuPos = _genericScroll.menuPosition;
						updateArrows ();
						updateGems ();
				}
		}
		
		private void updatePosition ()
		{
				Vector3 pos = transform.localPosition;
				// The offset is negative: scroll position 1.5 with distance 17.8 moves the strip
				// to −26.7, halfway between pages 1 and 2.
				pos.x = -_scrollPosition * _tabsDistance;
				transform.localPosition = pos;
		}
		
		private void ScrollFinishMoving (bool menuPositionChanged)
		{
		
		}
		
		private void ScrollStartMoving ()
		{
		
		}
		
		public void arrowNext ()
		{
				int pos = _genericScroll.menuPosition + 1;
				// Clamped to the last page, so pressing next at the end just re-scrolls to the
				// current page.
				if (pos >= _genericScroll.NUM_MENUS) {
						pos = _genericScroll.NUM_MENUS - 1;
				}
				_genericScroll.scrollToMenu (pos);
		}
		
		public void arrowBack ()
		{
				int pos = _genericScroll.menuPosition - 1;
				if (pos < 0) {
						pos = 0;
				}
				_genericScroll.scrollToMenu (pos);
		}
		
		private void updateArrows ()
		{
				// Each arrow is hidden at its end of the range 0 to NUM_MENUS − 1.
				nextArrow.SetActive (_genericScroll.menuPosition < _genericScroll.NUM_MENUS - 1);
				backArrow.SetActive (_genericScroll.menuPosition > 0);
		}
		
		private void indicatorTouch (int numInterface)
		{
				_genericScroll.scrollToMenu (numInterface);
		}

		private void updateGems () {
				// Shows the per-world total, replacing the running sum MenuElement builds with
				// addDiamonds.
				MenuController.instance.menuCounter.setGems (Data.getWorldDiamonds (lastMenuPos));
				MenuController.instance.menuCounter.gemSpriteImage.sprite = Data.getGemSprite (lastMenuPos);
		}
}
