/*
 * Sets up the StrangeIoC context for the main scene. It replaces the command binder with
 * SignalCommandBinder so that signals trigger commands, registers the models as singletons, pairs
 * each view with its mediator, and binds each signal to the command it runs. Start runs the base
 * startup and then dispatches StartSignal, which runs StartCommand once. UPBossHPSignal and
 * SwitchScenesSignal are not bound to commands here; they are shared singletons that commands such
 * as DamageCommand receive by injection.
 */
using UnityEngine;
using strange.framework.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;

namespace MainScene
{
    public class MainSceneContext : MVCSContext
    {
        public MainSceneContext(MonoBehaviour view) : base(view)
        {
        }

        public MainSceneContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            // The default ICommandBinder is unbound and SignalCommandBinder is bound in its place,
            // so commandBinder in mapBindings maps signals to commands.
            injectionBinder.Unbind<ICommandBinder>();
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
        }

        public override IContext Start()
        {
            // The base startup runs mapBindings, so StartSignal is already bound when it is
            // fetched below.
            base.Start();
            var startSignal = injectionBinder.GetInstance<StartSignal>();
            if (startSignal == null)
            {
                // Startup stops with an exception if no StartSignal instance can be resolved.
                throw new System.Exception("Null Object");
            }
            startSignal.Dispatch();
            return this;
        }

        protected override void mapBindings()
        {
            //单例进行绑定.
            injectionBinder.Bind<IMonsterModel>().To<MonsterModel>().ToSingleton();
            // Each model interface resolves to one shared instance, so every command and mediator
            // that injects it sees the same state.
            injectionBinder.Bind<IHeroModel>().To<HeroModel>().ToSingleton();
            injectionBinder.Bind<IPartnersModel>().To<PartnersModel>().ToSingleton();
            injectionBinder.Bind<IQuakeModel>().To<QuakeModel>().ToSingleton();
            injectionBinder.Bind<IHeroSkillStatusModel>().To<HeroSkillStatusModel>().ToSingleton();
            injectionBinder.Bind<IPropsMode>().To<PropsMode>().ToSingleton();


            // Each view class gets its mediator, which links it to the signals and models bound
            // here.
            mediationBinder.Bind<MonsterView>().To<MonsterMediator>();
            mediationBinder.Bind<InfoView>().To<InfoMediator>();
            mediationBinder.Bind<UpdateHeroView>().To<UpdateHeroMediator>();
            mediationBinder.Bind<ShowBigCheckpointView>().To<ShowBigCheckpointMediator>();
            mediationBinder.Bind<PartnersUIView>().To<PartnersUIMediator>();
            mediationBinder.Bind<PartnersView>().To<PartnersMediator>();
            mediationBinder.Bind<QuakeView>().To<QuakeMediator>();
            mediationBinder.Bind<HeroSkillView>().To<HeroSkillMediator>();
            mediationBinder.Bind<PropsView>().To<PropsMediator>();
            mediationBinder.Bind<RandomRewardView>().To<RandomRewardMediator>();
            mediationBinder.Bind<OfflineRewardView>().To<OfflineRewardMediator>();

            //Command
            commandBinder.Bind<StartSignal>().To<StartCommand>().Once();
            // Unlike StartSignal, these bindings stay in place and run their command on every
            // dispatch.
            commandBinder.Bind<DamageSignal>().To<DamageCommand>();
            commandBinder.Bind<RewardSignal>().To<RewardCommand>();
            commandBinder.Bind<HeroActionSignal>().To<HeroCommand>();
            commandBinder.Bind<PartnerSignal>().To<PartnersCommand>();
            commandBinder.Bind<ChallengeBossSignal>().To<ChallengeBossCommand>();
            commandBinder.Bind<QuakeSignal>().To<QuakeCommand>();
            commandBinder.Bind<HeroSkillSignal>().To<HeroSkillCommand>();
            commandBinder.Bind<PropsSignal>().To<PropsCommand>();
            commandBinder.Bind<OfflineRewardSignal>().To<OfflineRewardCommand>();

            // Without a command, these signals only act as shared instances that other code
            // dispatches and listens to.
            injectionBinder.Bind<UPBossHPSignal>().ToSingleton();//Boss血量
            injectionBinder.Bind<SwitchScenesSignal>().ToSingleton();//切换场景
        }
    }
}
