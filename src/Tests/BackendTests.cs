/*
 * Debug buttons that dump the Backend's lists into a text field and load images from fixed URLs
 * into an Image. The list dumps append to the existing text without clearing it and end with the
 * entry count. The image buttons start a coroutine that downloads the file, wraps the texture in a
 * sprite and shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    public class BackendTests : MonoBehaviour
    {

        [SerializeField]
        private Backend backend;

        [SerializeField]
        private Text debugText;

        [SerializeField]
        private Image iconImg;

        public void OnClick_AllBundles()
        {
            // Concatenates entries with no separator; GetBundlesList is called again for each
            // index and for the count.
            for (int i = 0; i < backend.GetBundlesList().Count; i++)
            {
                debugText.text += backend.GetBundlesList()[i];
            }

            debugText.text += "\n total count: " + backend.GetBundlesList().Count;
        }

        public void OnClick_AllLinksToGames()
        {
            for (int i = 0; i < backend.GetListToGames().Count; i++)
            {
                debugText.text += backend.GetListToGames()[i];
            }

            debugText.text += "\n total count: " + backend.GetListToGames().Count;
        }

        public void OnClick_AllLinksToIcons()
        {
            for (int i = 0; i < backend.GetListToIcons().Count; i++)
            {
                debugText.text += backend.GetListToIcons()[i];
            }

            debugText.text += "\n total count: " + backend.GetListToIcons().Count;
        }

        // test button
        public void OnClick_LoadImage1()
        {
            StartCoroutine(DownloadSponsoredImgFromURL("https://image.ibb.co/fvzF5J/Heroes_128.png"));
        }

        // test button
        public void OnClick_LoadImage2()
        {
            StartCoroutine(DownloadSponsoredImgFromURL("http://i.imgur.com/rjM2CDJ.png"));
        }

        // test button
        public void OnClick_LoadImage3()
        {
            StartCoroutine(DownloadSponsoredImgFromURL("http://i.imgur.com/WrWGRYD.png"));
        }

        // test button
        public void OnClick_LoadImage4()
        {
            StartCoroutine(DownloadSponsoredImgFromURL("https://i.imgur.com/oQbdEaY.png"));
        }

        // corutine to load the image and display on image
        IEnumerator DownloadSponsoredImgFromURL(string url)
        {
            // The 1x1 texture is a placeholder; LoadImageIntoTexture resizes it to the size of the
            // downloaded image.
            Texture2D texture = new Texture2D(1, 1);

            WWW www = new WWW(url);

            // Yielding the WWW object suspends the coroutine until the download ends.
            yield return www;

            www.LoadImageIntoTexture(texture);

            // The sprite covers the whole texture, with its pivot at the centre.
            Sprite s = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            iconImg.enabled = true;

            iconImg.sprite = s;

            // if the game object was deactivated the raycast was not working and you couldn't click the game object, that is why we need it to be true
            iconImg.raycastTarget = true;
        }

    }
}
