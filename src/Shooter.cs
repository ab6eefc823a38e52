/*
 * Plays the shooter's animations on the chosen team's animator layer. SetLayer stores the team,
 * weights that team's layer to 1 and the other to 0. PlayAnimation then plays the named state on
 * the stored team's layer. Call SetLayer before the first animation; until then currentTeam keeps
 * its default value.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    private Animator animator;
    [Header("动画层索引")]
    [SerializeField]
    private int PortugalLayerIndex, ArgentinaLayerIndex;
    [Header("动画名")]
    [SerializeField]
    private string shootAnimName = "Shoot", defaultAnimName = "Default";

    private FootballGameMgr.EPlayerTeam currentTeam;
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetLayer(FootballGameMgr.EPlayerTeam team)
    {
        currentTeam = team;
        // A team matching neither case leaves both layer weights as they were.
        switch (team)
        {
            case FootballGameMgr.EPlayerTeam.Portugal:
                animator.SetLayerWeight(PortugalLayerIndex, 1);
                animator.SetLayerWeight(ArgentinaLayerIndex, 0);
                break;
            case FootballGameMgr.EPlayerTeam.Argentina:
                animator.SetLayerWeight(PortugalLayerIndex, 0);
                animator.SetLayerWeight(ArgentinaLayerIndex, 1);
                break;
        }
    }
    
    private void PlayAnimation(string animationName)
    {
        // Layer 1 is used only when currentTeam matches neither case below.
        int layerIndex = 1; 
        switch (currentTeam)
        {
            case FootballGameMgr.EPlayerTeam.Portugal:
                layerIndex = PortugalLayerIndex;
                break;
            case FootballGameMgr.EPlayerTeam.Argentina:
                layerIndex = ArgentinaLayerIndex;
                break;
        }
        animator.Play(animationName, layerIndex);
    }
    
    public void PlayDefaultAnimation()
    {
        PlayAnimation(defaultAnimName);
    }

    public void PlayShootAnimation()
    {
        PlayAnimation(shootAnimName);
    }
}
