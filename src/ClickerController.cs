/*
 * Runs a shop screen where Gold buys a robot, employees and an ad, alongside an endless animated
 * loop over the phone parts that pays Gold on each pass. Start restores owned items from the flags
 * persisted in GameDataManager and hooks buy buttons only for items not yet owned. Each purchase
 * spends Gold, sets its flag, saves both data managers and animates with OpenTween and CloseTween.
 * Robot and employee purchases shorten the shared delay and call SetupElevator from
 * curr_elevator_step, because the delay is read only when a queue is built.
 */
using CorouTween;
using DataManagement;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using static Currency;

public class ClickerController : MonoBehaviour
{
    [SerializeField, BoxGroup("Robot")] private Image m_RobotImage;
    [SerializeField, BoxGroup("Robot")] private Button m_RobotBuyButton;
    /// <summary>
    /// Sprite shown once the robot is owned.
    /// </summary>
    [SerializeField, BoxGroup("Robot")] private Sprite ActiveRobot;

    [SpaceAttribute]
    [SerializeField, BoxGroup("Employee")] private GameObject[] Employees;
    /// <summary>
    /// Indexed in parallel with Employees: button i buys employee i for EmployeeCosts[i] Gold.
    /// </summary>
    [SerializeField, BoxGroup("Employee")] private Button[] BuyEmployeeButtons;
    [SerializeField, BoxGroup("Employee")] private int[] EmployeeCosts;

    [SpaceAttribute]
    [SerializeField, BoxGroup("AD")] private GameObject Ad;
    [SerializeField, BoxGroup("AD")] private Button BuyAdButton;
    [SerializeField, BoxGroup("AD")] private int AdCost;

    /// <summary>
    /// Steps shown one at a time by the elevator loop, in array order.
    /// </summary>
    [SpaceAttribute]
    [SerializeField, BoxGroup("Phones")] private GameObject[] PhonesPart;

    [SpaceAttribute]
    [SerializeField, BoxGroup("Clients")] private Image[] Clients;
    /// <summary>
    /// Pool from which each newly shown client slot takes a random sprite.
    /// </summary>
    [SerializeField, BoxGroup("Clients")] private Sprite[] Clients_Visual;

    private CTweenQueue clients_queue;

    /// <summary>
    /// Next client slot to fill. It wraps to 0 after the last slot and is reset at the end of every
    /// pass.
    /// </summary>
    [SerializeField] private int curr_clients_step;
    private CTweenQueue elevator_queue;

    /// <summary>
    /// Index of the phone part shown last, used to resume the loop after a purchase.
    /// </summary>
    int curr_elevator_step;

    protected void Start()
    {
        // init ROBOT Buy
        if (DataManager<GameDataManager>.Data.robot_active)
        {
            // Already owned: the robot is shown at once without a tween, and the buy button is
            // never hooked.
            m_RobotBuyButton.interactable = false;
            m_RobotImage.sprite = ActiveRobot;

            m_RobotImage.gameObject.SetActive(true);
            m_RobotBuyButton.gameObject.SetActive(false);
        }
        else
        {
            m_RobotBuyButton.onClick.AddListener(() =>
            {
                // The robot price is fixed at 1000 Gold.
                if (DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().CanSpend(1000))
                {
                    // spend
                    DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().Spend(1000);

                    // ui robot OPEN
                    DataManager<GameDataManager>.Data.robot_active = true;
                    m_RobotBuyButton.interactable = false;
                    // Hidden first because OpenTween reactivates the object and starts its fade
                    // and scale from the beginning.
                    m_RobotImage.gameObject.SetActive(false);
                    m_RobotImage.sprite = ActiveRobot;

                    OpenTween(m_RobotImage.gameObject).Play();
                    CloseTween(m_RobotBuyButton.gameObject).Play();

                    // Each elevator step waits delay seconds, so the robot makes every step 0.4 s
                    // quicker, e.g. 1.0 becomes 0.6.
                    DataManager<GameDataManager>.Data.delay -= 0.4f;
                    DataManager<CurrencyDataManager>.Save();
                    DataManager<GameDataManager>.Save();
                    // Rebuilding from the current step applies the new delay without jumping back
                    // to the first phone part.
                    SetupElevator(curr_elevator_step);
                }
            });
        }

        // init EMPLOYEE Buy
        if (DataManager<GameDataManager>.Data.employee_is_active == null || DataManager<GameDataManager>.Data.employee_is_active.Length == 0)
        {
            // With no saved flags there is one false entry per employee. The loop then indexes
            // Employees, BuyEmployeeButtons and EmployeeCosts with the same i.
            DataManager<GameDataManager>.Data.employee_is_active = new bool[Employees.Length];
        }

        for (int i = 0; i < DataManager<GameDataManager>.Data.employee_is_active.Length; i++)
        {
            // A per-iteration copy is needed because the for variable is shared by all iterations,
            // so every listener would otherwise see its final value.
            var employee_id = i;

            var is_active = DataManager<GameDataManager>.Data.employee_is_active[employee_id];

            if (is_active)
            {
                Employees[employee_id].SetActive(true);
                BuyEmployeeButtons[employee_id].gameObject.SetActive(false);
            }
            else
            {
                BuyEmployeeButtons[employee_id].onClick.AddListener(() =>
                {
                    if (DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().CanSpend(EmployeeCosts[employee_id]))
                    {
                        // spend
                        DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().Spend(EmployeeCosts[employee_id]);
                        DataManager<GameDataManager>.Data.employee_is_active[employee_id] = true;
                        // Each employee shortens every elevator step by 0.1 s.
                        DataManager<GameDataManager>.Data.delay -= 0.1f;
                        DataManager<CurrencyDataManager>.Save();
                        DataManager<GameDataManager>.Save();

                        OpenTween(Employees[employee_id]).Play();
                        CloseTween(BuyEmployeeButtons[employee_id].gameObject).Play();
                        SetupElevator(curr_elevator_step);
                    }
                });
            }
        }

        // The ad is bought like an employee but leaves the delay unchanged, so the loop is not
        // rebuilt.
        if (DataManager<GameDataManager>.Data.ad_is_active)
        {
            Ad.SetActive(true);
            BuyAdButton.gameObject.SetActive(false);
        }
        else
        {
            BuyAdButton.onClick.AddListener(() =>
            {
                if (DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().CanSpend(AdCost))
                {
                    // spend
                    DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().Spend(AdCost);
                    DataManager<GameDataManager>.Data.ad_is_active = true;
                    DataManager<CurrencyDataManager>.Save();
                    DataManager<GameDataManager>.Save();

                    OpenTween(Ad).Play();
                    CloseTween(BuyAdButton.gameObject).Play();
                }
            });
        }

        SetupElevator();
    }

    /// <summary>
    /// Saves on both focus gain and focus loss.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        DataManager<CurrencyDataManager>.Save();
        DataManager<GameDataManager>.Save();
    }

    /// <summary>
    /// Activates the target and returns an unplayed group that fades its CanvasGroup to 1 and
    /// scales its RectTransform to one over 0.3 s. The time is unscaled, so it runs while
    /// Time.timeScale is 0. The target needs both components.
    /// </summary>
    private CTween OpenTween(GameObject target)
    {
        target.SetActive(true);

        var canvas_group = target.GetComponent<CanvasGroup>();
        var rect_transform = target.GetComponent<RectTransform>();

        var fade_tween = new CTweenFloat(() => 0, (val) => canvas_group.alpha = val, 1, 0.3f)
            .SetUnscaledDeltaTime()
            .SetEase(CTweenEase.EaseInOutQuad);
        fade_tween.SetOnStart(() => canvas_group.alpha = 0);

        var scale_tween = new CTweenVector3(() => (Vector3.one * 0.5f), (vec) => rect_transform.localScale = vec, Vector3.one, 0.3f)
            .SetUnscaledDeltaTime()
            .SetEase(CTweenEase.EaseInOutQuad);
        scale_tween.SetOnStart(() => rect_transform.localScale = Vector3.zero);


        return new CTweenGroup(fade_tween, scale_tween);
    }

    private CTween CloseTween(GameObject target)
    {
        var canvas_group = target.GetComponent<CanvasGroup>();
        var rect_transform = target.GetComponent<RectTransform>();

        var fade_tween = new CTweenFloat(() => 1, (val) => canvas_group.alpha = val, 0, 0.3f)
            .SetUnscaledDeltaTime()
            .SetEase(CTweenEase.EaseInOutQuad);

        var scale_tween = new CTweenVector3(() => Vector3.one, (vec) => rect_transform.localScale = vec, Vector3.one * 0.5f, 0.3f)
            .SetUnscaledDeltaTime()
            .SetEase(CTweenEase.EaseInOutQuad);

        // The target is deactivated only when the close finishes, so activeSelf stays true during
        // the fade.
        return new CTweenGroup(fade_tween, scale_tween) { OnComplete = () => target.SetActive(false) };
    }


    private void SetupElevator(int start_id = 0)
    {
        // Stops the running queue first so that two queues never drive the phone parts at once.
        if (elevator_queue != null && elevator_queue.IsTweening)
        {
            elevator_queue.Pause();
        }

        elevator_queue = new CTweenQueue();

        for (int i = start_id; i < PhonesPart.Length; i++)
        {
            var id = i;
            // The delay is captured when the queue is built, so later changes take effect only on
            // the next rebuild.
            var phone_part_delay = CTween.DelayCall(DataManager<GameDataManager>.Data.delay,
                () =>
                {
                    // The previous part wraps around: with 4 parts, id 2 closes part 1 and id 0
                    // closes part 3.
                    var prev_id = Mathf.Max(0, id - 1);

                    if (id == 0)
                    {
                        prev_id = PhonesPart.Length - 1;
                    }

                    // The integer Range excludes the maximum, giving 0 to 29, so a client appears
                    // on 13 of 30 outcomes.
                    var random_value = UnityEngine.Random.Range(0, 30);
                    if (random_value < 13)
                    {
                        // An occupied slot is left as it is, but the index still advances.
                        if (!Clients[curr_clients_step].gameObject.activeSelf)
                        {
                            var random_sprite = Clients_Visual[UnityEngine.Random.Range(0, Clients_Visual.Length)];
                            Clients[curr_clients_step].sprite = random_sprite;

                            OpenTween(Clients[curr_clients_step].gameObject).Play();
                        }

                        // With 3 clients the index runs 0, 1, 2, then reaches 3 and wraps to 0.
                        curr_clients_step = Mathf.Clamp(curr_clients_step + 1, 0, Clients.Length);

                        if (curr_clients_step == Clients.Length)
                        {
                            curr_clients_step = 0;
                        }
                    }

                    CloseTween(PhonesPart[prev_id]).Play();
                    OpenTween(PhonesPart[id]).Play();
                    curr_elevator_step = id;
                });

            elevator_queue.Append(phone_part_delay);
        }

        // Each pass ends by paying 50 Gold, saving and closing every visible client, including a
        // pass resumed after a purchase.
        elevator_queue.Append(CTween.Action(() =>
        {
            DataManager<CurrencyDataManager>.Data.GetCurrency<Gold>().Earn(50);
            DataManager<CurrencyDataManager>.Save();

            for (int i = 0; i < Clients.Length; i++)
            {
                if (Clients[i].gameObject.activeSelf)
                {
                    CloseTween(Clients[i].gameObject).Play();
                }
            }

            curr_clients_step = 0;
        }));

        // Completion builds a fresh queue from part 0, so the loop repeats indefinitely.
        elevator_queue.OnComplete = () =>
        {
            SetupElevator();
        };

        // Play
        elevator_queue.Play();
    }
}
