/*
 * Runs the articles screen: it builds one list entry per article from a parsed resource, opens a
 * single article with its quiz question, and rewards a correct answer. Reading state lives in
 * articles_read, which Awake loads and AddToArticlesRead keeps in step with the saved
 * comma-separated string, while num_liberates mirrors the saved liberates count. A correct answer
 * adds a liberate, records the article as read and rebuilds the list so that its title greys out.
 * Sharing goes through a platform share call whose completion callback opens a menu and grants one
 * replay in saved data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ArticlesScene : MonoBehaviour
{
    public GameObject articlePrefab;
    public GameObject articlesSpace;
    public GameObject scrollContent;
    public GameObject scroller;
    public Text liberatesText;
    public Text longArticleText;
    public Text longArticleQuestion;

    public GameObject longArticleOptions;
    public GameObject longArticleOptionPrefab;
    public GameObject questionSection;
    public GameObject correctAnswer;
    public GameObject correctAnswerPlus;
    public GameObject wrongAnswer;
    public Button shareButton;
    [SerializeField]
    Menu postShareMenu;
    public Menu singleArticleMenu;
    /// <summary>
    /// GetArticlesLocal fills this list, and ShareArticle reads entries from it by position.
    /// </summary>
    public List<ArticleReader.Article> list = new List<ArticleReader.Article>();
    public Menu dialogBox;

    /// <summary>
    /// Ids of articles whose question was answered correctly; an id in this list hides that
    /// article's question and greys its title.
    /// </summary>
    List<int> articles_read = new List<int>();
    int num_liberates;
    /// <summary>
    /// Id of the last opened article, which the parameterless AddToArticlesRead records.
    /// </summary>
    int lastId;

    [SerializeField]
    private AudioClip sceneMusic;


    void Awake()
    {
        num_liberates = Save.GetInt(Save.Int.special_liberates, 0);
        // The saved value is a comma-separated id list, such as "3,7" for the ids 3 and 7.
        articles_read = Tools.SplitToInts(Save.GetString(Save.Str.articles_read, ""), ',');

        Debug.Log(Tools.JoinInts(articles_read, ","));
        liberatesText.text = num_liberates.ToString();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GetArticlesLocal());
        AudioHandler.instance.PlayMusic(sceneMusic, 0.4f);
    }

    /// <summary>
    /// Requests the remote post list and only logs the response text or the error; it creates no
    /// articles.
    /// </summary>
    IEnumerator GetArticles()
    {
        string url = "https://articles.example/externo/posts";


        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.downloadHandler.text);
        }

    }

    IEnumerator GetArticlesLocal()
    {
        Debug.Log("GetArticlesLocal");
        yield return new WaitForSeconds(0.1f);

        list = ArticleReader.ParseInResources();

        // Clears the entries from any earlier build, because this coroutine runs again after each
        // correct answer.
        foreach (Transform item in articlesSpace.transform)
        {
            Destroy(item.gameObject);
        }



        foreach (ArticleReader.Article art in list)
        {

            GameObject go = Instantiate(articlePrefab, articlesSpace.transform);
            go.transform.Find("Title").GetComponent<Text>().text = art.title;


            // The foreach gives art a fresh variable on each iteration, so each button opens its
            // own article.
            go.transform.Find("MoreBot").GetComponent<Button>().onClick.AddListener(() =>
            {
                OpenArticle(art);
            });

            // A read article gets the same grey that ShowArticleAnswered applies.
            if (articles_read.Contains(art.id))
            {
                go.transform.Find("Title").GetComponent<Text>().color = new Color(.7f, .7f, .7f);
            }

        }


    }

    void ShowArticleAnswered(GameObject articleOb)
    {
        articleOb.transform.Find("Title").GetComponent<Text>().color = new Color(.7f, .7f, .7f);
    }

    public void OpenArticle(ArticleReader.Article article)
    {
        // Kept so that AddToArticlesRead() can later record this id.
        lastId = article.id;

        MenuManager.OpenMenu(singleArticleMenu);

        singleArticleMenu.transform.Find("Title").GetComponent<Text>().text = article.title;

        longArticleText.text = article.body;

        // An article already answered correctly shows only its body; otherwise the code builds the
        // question and a fresh set of option buttons.
        if (articles_read.Contains(article.id))
        {
            questionSection.gameObject.SetActive(false);
        }
        else
        {
            questionSection.gameObject.SetActive(true);

            longArticleQuestion.text = article.question;

            // Removes the option buttons left by a previously opened article first.
            foreach (Transform item in longArticleOptions.transform)
            {
                Destroy(item.gameObject);
            }

            foreach (ArticleReader.Option option in article.options)
            {
                Debug.Log(option.text);
                GameObject go = Instantiate(longArticleOptionPrefab, longArticleOptions.transform);
                go.transform.Find("Text").GetComponent<Text>().text = option.text;


                // Each button passes its own option id, which AnswerToArticleQuestion compares
                // with article.correct.
                go.GetComponent<Button>().onClick.AddListener(() =>
               {
                   AnswerToArticleQuestion(article, option.id);
               });

            }
        }

        // Both result panels start hidden each time an article opens.
        correctAnswer.SetActive(false);
        wrongAnswer.SetActive(false);


        int idCopy = article.id;
        // Clearing first leaves the share button with a single listener, for the article that is
        // now open.
        shareButton.onClick.RemoveAllListeners();
        shareButton.onClick.AddListener(() =>
                {
                    ShareArticle(idCopy);
                });

    }


    public void AnswerToArticleQuestion(ArticleReader.Article article, int id)
    {
        // The question hides after any answer, but a wrong answer does not record the article, so
        // reopening it shows the question again.
        questionSection.SetActive(false);

        Debug.Log("Correct is" + article.correct + " and chosen:" + id);

        if (article.correct == id)
        {
            AddToLiberates(1);
            AddToArticlesRead(article.id);

            // Rebuilding the list greys the title of the article just answered.
            StartCoroutine(GetArticlesLocal());

            // AnimateLiberates unsubscribes itself, so the counter pulse plays once, on the next
            // menu close.
            MenuManager.OnClose += AnimateLiberates;

            correctAnswer.SetActive(true);
            iTween.ScaleFrom(correctAnswerPlus, new Vector2(0.1f, 0.1f), .6f);


        }
        else
        {
            wrongAnswer.SetActive(true);
        }
    }

    public void AddToArticlesRead(int id)
    {
        articles_read.Add(id);
        Save.SetString(Save.Str.articles_read, Tools.JoinInts(articles_read, ","));
    }
    public void AddToArticlesRead()
    {
        AddToArticlesRead(lastId);
    }

    /// <summary>
    /// Adds quantity, floors the total at 0 (2 plus -5 gives 0), saves it and updates the label.
    /// The string key equals the name of Save.Int.special_liberates, which Awake reads.
    /// </summary>
    public void AddToLiberates(int quantity)
    {
        num_liberates += quantity;
        num_liberates = num_liberates < 0 ? 0 : num_liberates;
        Save.SetInt("special_liberates", num_liberates);
        liberatesText.text = num_liberates.ToString();

    }

    public void AnimateLiberates()
    {
        iTween.ScaleFrom(liberatesText.gameObject, new Vector3(4f, 4f, 1), 1f);
        MenuManager.OnClose -= AnimateLiberates;
    }

    public void GoToLevels()
    {
        SceneManager.LoadScene("Levels");
    }
    public void ShareArticle(int articleId)
    {
        string message = "Article on liberalism from 'Freedom Agents', a free-to-play casual mobile game about liberalism and freedom.";

        string body = "Article on liberalism from 'Freedom Agents', a free-to-play casual mobile game about liberalism and freedom. : \n " + list[articleId].url;

        // PostShare removes itself after the first share callback. A press while a share is
        // pending starts none, so it adds no second PostShare.
        if (AndroidSocialShare.instance.ShareText(message, body))
            AndroidSocialShare.instance.OnShared += PostShare;
    }

    /// <summary>
    /// Runs after a completed share: it unsubscribes, shows the post-share menu and grants one
    /// replay.
    /// </summary>
    public void PostShare()
    {
        AndroidSocialShare.instance.OnShared -= PostShare;
        MenuManager.OpenMenu(postShareMenu);
        AddToReplays(1);
    }

    /// <summary>
    /// Works on the saved replay count directly, clamped at 0, under the same key as
    /// Save.Int.special_replays.
    /// </summary>
    public void AddToReplays(int quantity)
    {
        int num_replays = Save.GetInt("special_replays", 0);
        num_replays += quantity;
        num_replays = num_replays < 0 ? 0 : num_replays;
        Save.SetInt("special_replays", num_replays);
    }




}
